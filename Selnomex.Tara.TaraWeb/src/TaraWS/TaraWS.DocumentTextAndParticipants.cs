/*
 * Provides the client side of a SOAP web service for reading document content, building reports
 * and managing review participants. The data covers table-of-contents XML, embedded images,
 * paragraph, header and title text, reconcile and audit reports, and participant records. Each
 * operation comes in three calling styles: a blocking method, a Begin/End pair for the
 * IAsyncResult pattern, and event-based Async overloads that report back through a completion
 * event. All three styles pass the same operation name and parameter array to the base protocol,
 * which serializes the SOAP request and returns the response values as an object array. Each Async
 * overload builds its completion callback field the first time it is needed and then reuses it. A
 * Begin call must be finished with the matching End call on the same IAsyncResult.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Completion relay for the ListDocuments1 operation. The base protocol passes the
        /// InvokeCompletedEventArgs in as a plain object, and this method rewraps it into the
        /// operation's own typed event args.
        /// </summary>
        private void OnListDocuments1OperationCompleted(object arg) {
            // If nobody has subscribed, the completed call is dropped without notice. The result,
            // and any error it carries, is never surfaced to anyone.
            if ((this.ListDocuments1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are handed on unchanged. A failed call
                // still raises the event, with Error set instead of an exception being thrown
                // here.
                this.ListDocuments1Completed(this, new ListDocuments1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetTableOfContents", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlElement GetTableOfContents(string loginContextId, int documentid, int reviewId) {
            // The string passed to Invoke must be the name of a method on this class that carries
            // the SOAP method attribute, because the base protocol looks up the serialization
            // metadata by that name. Renaming the C# method without changing this string breaks
            // the call at runtime. The array order must match the parameter order, so for example
            // (ctx, 12, 3) maps to documentid 12 and reviewId 3.
            object[] results = this.Invoke("GetTableOfContents", new object[] {
                        loginContextId,
                        documentid,
                        reviewId});
            // Element 0 of the results array holds the SOAP return value. It is cast to XmlElement
            // because the response is passed back as raw XML and is not mapped to a typed object.
            return ((System.Xml.XmlElement)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetTableOfContents(string loginContextId, int documentid, int reviewId, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking and returns the IAsyncResult that
            // EndGetTableOfContents later needs. The callback runs when the response arrives, and
            // asyncState travels through unchanged.
            return this.BeginInvoke("GetTableOfContents", new object[] {
                        loginContextId,
                        documentid,
                        reviewId}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlElement EndGetTableOfContents(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the request started by BeginGetTableOfContents has finished.
            // Any transport or SOAP fault from that request is thrown here, not in the Begin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement)(results[0]));
        }
        
        /// <remarks/>
        public void GetTableOfContentsAsync(string loginContextId, int documentid, int reviewId) {
            // A null userState means the caller cannot tell concurrent GetTableOfContents calls
            // apart in the completed event.
            this.GetTableOfContentsAsync(loginContextId, documentid, reviewId, null);
        }
        
        /// <remarks/>
        public void GetTableOfContentsAsync(string loginContextId, int documentid, int reviewId, object userState) {
            // The callback delegate is built once per proxy instance and then shared by every
            // later async call to this operation.
            if ((this.GetTableOfContentsOperationCompleted == null)) {
                this.GetTableOfContentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTableOfContentsOperationCompleted);
            }
            // InvokeAsync returns at once; the result comes back later through
            // OnGetTableOfContentsOperationCompleted. The userState is also the key that
            // CancelAsync uses to cancel this particular call.
            this.InvokeAsync("GetTableOfContents", new object[] {
                        loginContextId,
                        documentid,
                        reviewId}, this.GetTableOfContentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when an asynchronous GetTableOfContents call finishes, and turns the untyped
        /// completion data into GetTableOfContentsCompletedEventArgs for subscribers.
        /// </summary>
        private void OnGetTableOfContentsOperationCompleted(object arg) {
            if ((this.GetTableOfContentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw Results array goes into the typed args as it is. Taking element 0 out of
                // it is left to GetTableOfContentsCompletedEventArgs.
                this.GetTableOfContentsCompleted(this, new GetTableOfContentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetImageFromDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileContentDTO GetImageFromDocument(string loginContextId, int documentId, int modificationCount, string imageId) {
            // The four values are sent in declared order: login context, document id, modification
            // count and image id. Swapping the two ints would still compile but would send the
            // wrong values, since both are int.
            object[] results = this.Invoke("GetImageFromDocument", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        imageId});
            // The cast to FileContentDTO relies on the serializer having mapped the response into
            // that type; a null return value passes through the cast as null.
            return ((FileContentDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetImageFromDocument(string loginContextId, int documentId, int modificationCount, string imageId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of GetImageFromDocument. It must be paired with
            // EndGetImageFromDocument, passing back the IAsyncResult returned here.
            return this.BeginInvoke("GetImageFromDocument", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        imageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public FileContentDTO EndGetImageFromDocument(System.IAsyncResult asyncResult) {
            // If the asynchronous request failed, the exception surfaces at this call.
            object[] results = this.EndInvoke(asyncResult);
            // This applies the same cast as the synchronous method, so the blocking and the
            // Begin/End styles give the same type for the same response.
            return ((FileContentDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetImageFromDocumentAsync(string loginContextId, int documentId, int modificationCount, string imageId) {
            // Convenience overload that passes no user state and forwards to the five-argument
            // version.
            this.GetImageFromDocumentAsync(loginContextId, documentId, modificationCount, imageId, null);
        }
        
        /// <remarks/>
        public void GetImageFromDocumentAsync(string loginContextId, int documentId, int modificationCount, string imageId, object userState) {
            // The null check means the SendOrPostCallback is allocated on the first asynchronous
            // image request only.
            if ((this.GetImageFromDocumentOperationCompleted == null)) {
                this.GetImageFromDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetImageFromDocumentOperationCompleted);
            }
            // The completion callback stored above is handed to the base protocol, which calls it
            // with an InvokeCompletedEventArgs once the response or an error arrives.
            this.InvokeAsync("GetImageFromDocument", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        imageId}, this.GetImageFromDocumentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays completion of GetImageFromDocumentAsync to subscribers of
        /// GetImageFromDocumentCompleted with typed event args.
        /// </summary>
        private void OnGetImageFromDocumentOperationCompleted(object arg) {
            // With no subscriber, the downloaded image content is discarded.
            if ((this.GetImageFromDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Cancellation and errors are passed through as flags on the event args; this
                // method never throws for a failed call.
                this.GetImageFromDocumentCompleted(this, new GetImageFromDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetParagraphText", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetParagraphText(string loginContextId, int documentId, string paragraphId) {
            // paragraphId is a string while documentId is an int, so a paragraph is identified
            // within a document by a textual key.
            object[] results = this.Invoke("GetParagraphText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId});
            // The return value is cast straight to string. A null return stays null, so callers
            // must handle a missing paragraph text themselves.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetParagraphText(string loginContextId, int documentId, string paragraphId, System.AsyncCallback callback, object asyncState) {
            // Begin half of the GetParagraphText pair; callback and asyncState are passed through
            // to the base protocol unchanged.
            return this.BeginInvoke("GetParagraphText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetParagraphText(System.IAsyncResult asyncResult) {
            // Waits for the request started by BeginGetParagraphText, if it is still running, and
            // collects its results array.
            object[] results = this.EndInvoke(asyncResult);
            // Element 0 is the paragraph text, as in the synchronous call.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetParagraphTextAsync(string loginContextId, int documentId, string paragraphId) {
            // Forwards with a null user state, so completions of overlapping calls cannot be
            // matched to their requests.
            this.GetParagraphTextAsync(loginContextId, documentId, paragraphId, null);
        }
        
        /// <remarks/>
        public void GetParagraphTextAsync(string loginContextId, int documentId, string paragraphId, object userState) {
            // Lazy one-time setup of the completion callback for paragraph text requests.
            if ((this.GetParagraphTextOperationCompleted == null)) {
                this.GetParagraphTextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetParagraphTextOperationCompleted);
            }
            // The arguments go out in the same order as in the synchronous GetParagraphText. A
            // change to one parameter list has to be mirrored in all four call paths of this
            // operation.
            this.InvokeAsync("GetParagraphText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, this.GetParagraphTextOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base protocol's untyped completion object into
        /// GetParagraphTextCompletedEventArgs and raises GetParagraphTextCompleted.
        /// </summary>
        private void OnGetParagraphTextOperationCompleted(object arg) {
            if ((this.GetParagraphTextCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The user state given to GetParagraphTextAsync comes back here as UserState, so a
                // handler can tell which paragraph request finished.
                this.GetParagraphTextCompleted(this, new GetParagraphTextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetHeaderText", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetHeaderText(string loginContextId, int documentId, string paragraphId) {
            // This request has the same parameter shape as GetParagraphText and GetTitleText. Only
            // the operation name decides which text the service returns.
            object[] results = this.Invoke("GetHeaderText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId});
            // The header text is cast from element 0 of the results array. A null value from the
            // service stays null.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetHeaderText(string loginContextId, int documentId, string paragraphId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of GetHeaderText; the returned IAsyncResult is the only handle
            // for collecting the result.
            return this.BeginInvoke("GetHeaderText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetHeaderText(System.IAsyncResult asyncResult) {
            // Faults from the header text request are rethrown at this point.
            object[] results = this.EndInvoke(asyncResult);
            // Same extraction as GetHeaderText, so both styles return identical values.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetHeaderTextAsync(string loginContextId, int documentId, string paragraphId) {
            // Forwards to the userState overload with null.
            this.GetHeaderTextAsync(loginContextId, documentId, paragraphId, null);
        }
        
        /// <remarks/>
        public void GetHeaderTextAsync(string loginContextId, int documentId, string paragraphId, object userState) {
            // The callback field for header text is filled in only once, the first time
            // GetHeaderTextAsync is used.
            if ((this.GetHeaderTextOperationCompleted == null)) {
                this.GetHeaderTextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetHeaderTextOperationCompleted);
            }
            // The request is queued through the base protocol, and the method returns before any
            // response arrives.
            this.InvokeAsync("GetHeaderText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, this.GetHeaderTextOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetHeaderTextCompleted with typed args when an asynchronous header text request
        /// ends, whether it succeeded, failed or was cancelled.
        /// </summary>
        private void OnGetHeaderTextOperationCompleted(object arg) {
            // The subscriber check happens when the call completes, not when it starts. A handler
            // attached after GetHeaderTextAsync but before the response arrives is still called.
            if ((this.GetHeaderTextCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error is taken from the invoke args, so a failed request reaches the handler as
                // data and not as a thrown exception.
                this.GetHeaderTextCompleted(this, new GetHeaderTextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetTitleText", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTitleText(string loginContextId, int documentId, string paragraphId) {
            // Sends login context, document id and paragraph id to the title text operation, in
            // the same order as the other text getters.
            object[] results = this.Invoke("GetTitleText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId});
            // Element 0 of the response is the title text.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetTitleText(string loginContextId, int documentId, string paragraphId, System.AsyncCallback callback, object asyncState) {
            // Begins the title text request without waiting; pair it with EndGetTitleText.
            return this.BeginInvoke("GetTitleText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetTitleText(System.IAsyncResult asyncResult) {
            // Blocks until the title text response is in, or throws the request's fault.
            object[] results = this.EndInvoke(asyncResult);
            // The cast here matches the one in GetTitleText.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetTitleTextAsync(string loginContextId, int documentId, string paragraphId) {
            // Null user state overload for GetTitleTextAsync.
            this.GetTitleTextAsync(loginContextId, documentId, paragraphId, null);
        }
        
        /// <remarks/>
        public void GetTitleTextAsync(string loginContextId, int documentId, string paragraphId, object userState) {
            // Creates the shared callback for title text completions on first use only.
            if ((this.GetTitleTextOperationCompleted == null)) {
                this.GetTitleTextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTitleTextOperationCompleted);
            }
            // Starts the asynchronous title text call; its completion is routed to
            // OnGetTitleTextOperationCompleted.
            this.InvokeAsync("GetTitleText", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, this.GetTitleTextOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion relay for title text: it wraps the invoke args and raises
        /// GetTitleTextCompleted.
        /// </summary>
        private void OnGetTitleTextOperationCompleted(object arg) {
            // Skips the conversion entirely when there are no subscribers.
            if ((this.GetTitleTextCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // All four completion values are copied into the typed args, keeping UserState so
                // that calls can be correlated.
                this.GetTitleTextCompleted(this, new GetTitleTextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetReconcileReport", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlElement GetReconcileReport(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted) {
            // Unlike the id-based getters, this request sends a ListCommentParamsDTO object, which
            // the serializer writes into the SOAP body, together with two flags. The order is
            // loginContextId, param, showLinks, unformatted, and the two bools are easy to swap by
            // mistake.
            object[] results = this.Invoke("GetReconcileReport", new object[] {
                        loginContextId,
                        param,
                        showLinks,
                        unformatted});
            // The report comes back as a raw XmlElement, so callers have to read its structure
            // themselves.
            return ((System.Xml.XmlElement)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetReconcileReport(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of the reconcile report request. The DTO reference is captured in
            // the parameter array, so changing the DTO before the request is serialized may change
            // what gets sent.
            return this.BeginInvoke("GetReconcileReport", new object[] {
                        loginContextId,
                        param,
                        showLinks,
                        unformatted}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlElement EndGetReconcileReport(System.IAsyncResult asyncResult) {
            // Collects the reconcile report, or throws the fault from the request started by
            // BeginGetReconcileReport.
            object[] results = this.EndInvoke(asyncResult);
            // Element 0 holds the report XML.
            return ((System.Xml.XmlElement)(results[0]));
        }
        
        /// <remarks/>
        public void GetReconcileReportAsync(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted) {
            // Forwards to the overload with a user state, passing null.
            this.GetReconcileReportAsync(loginContextId, param, showLinks, unformatted, null);
        }
        
        /// <remarks/>
        public void GetReconcileReportAsync(string loginContextId, ListCommentParamsDTO param, bool showLinks, bool unformatted, object userState) {
            // The reconcile report completion callback is created once and then reused.
            if ((this.GetReconcileReportOperationCompleted == null)) {
                this.GetReconcileReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReconcileReportOperationCompleted);
            }
            // Queues the reconcile report request with the same four arguments as the synchronous
            // call.
            this.InvokeAsync("GetReconcileReport", new object[] {
                        loginContextId,
                        param,
                        showLinks,
                        unformatted}, this.GetReconcileReportOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion of an asynchronous reconcile report into
        /// GetReconcileReportCompletedEventArgs.
        /// </summary>
        private void OnGetReconcileReportOperationCompleted(object arg) {
            if ((this.GetReconcileReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The Cancelled flag is forwarded, so a handler can tell a call cancelled through
                // CancelAsync apart from one that failed.
                this.GetReconcileReportCompleted(this, new GetReconcileReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GenerateAuditReport", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlElement GenerateAuditReport(string loginContextId, int documentId, int reviewId, System.Xml.XmlElement options) {
            // options is sent as an XmlElement, so whatever XML the caller builds is embedded in
            // the request as it is. The response is also raw XML.
            object[] results = this.Invoke("GenerateAuditReport", new object[] {
                        loginContextId,
                        documentId,
                        reviewId,
                        options});
            // Returns the audit report XML from element 0 of the response.
            return ((System.Xml.XmlElement)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGenerateAuditReport(string loginContextId, int documentId, int reviewId, System.Xml.XmlElement options, System.AsyncCallback callback, object asyncState) {
            // Begins audit report generation without blocking the caller.
            return this.BeginInvoke("GenerateAuditReport", new object[] {
                        loginContextId,
                        documentId,
                        reviewId,
                        options}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlElement EndGenerateAuditReport(System.IAsyncResult asyncResult) {
            // Waits for the audit report request and rethrows any failure it had.
            object[] results = this.EndInvoke(asyncResult);
            // Same result extraction as GenerateAuditReport.
            return ((System.Xml.XmlElement)(results[0]));
        }
        
        /// <remarks/>
        public void GenerateAuditReportAsync(string loginContextId, int documentId, int reviewId, System.Xml.XmlElement options) {
            // Passes null as user state to the full overload.
            this.GenerateAuditReportAsync(loginContextId, documentId, reviewId, options, null);
        }
        
        /// <remarks/>
        public void GenerateAuditReportAsync(string loginContextId, int documentId, int reviewId, System.Xml.XmlElement options, object userState) {
            // The audit report callback is allocated on first use of GenerateAuditReportAsync
            // only.
            if ((this.GenerateAuditReportOperationCompleted == null)) {
                this.GenerateAuditReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateAuditReportOperationCompleted);
            }
            // Sends the four audit report arguments asynchronously; completion arrives through
            // OnGenerateAuditReportOperationCompleted.
            this.InvokeAsync("GenerateAuditReport", new object[] {
                        loginContextId,
                        documentId,
                        reviewId,
                        options}, this.GenerateAuditReportOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GenerateAuditReportCompleted with typed args when the asynchronous audit report
        /// call finishes.
        /// </summary>
        private void OnGenerateAuditReportOperationCompleted(object arg) {
            if ((this.GenerateAuditReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw Results array; reading the XmlElement out of it is left to the
                // typed event args.
                this.GenerateAuditReportCompleted(this, new GenerateAuditReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetParticipant", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ParticipantDTO GetParticipant(string loginContextId, int participantId, bool includeReviewDto) {
            // Looks up a participant by its own id. includeReviewDto is sent as a request flag,
            // and the service decides what it changes in the returned data.
            object[] results = this.Invoke("GetParticipant", new object[] {
                        loginContextId,
                        participantId,
                        includeReviewDto});
            // The participant record is cast from element 0 of the results array; null passes
            // through the cast unchanged.
            return ((ParticipantDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetParticipant(string loginContextId, int participantId, bool includeReviewDto, System.AsyncCallback callback, object asyncState) {
            // Begin half of the participant-by-id lookup.
            return this.BeginInvoke("GetParticipant", new object[] {
                        loginContextId,
                        participantId,
                        includeReviewDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public ParticipantDTO EndGetParticipant(System.IAsyncResult asyncResult) {
            // Completes the participant-by-id lookup, throwing any fault from the request.
            object[] results = this.EndInvoke(asyncResult);
            // Extracts the participant exactly as GetParticipant does.
            return ((ParticipantDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetParticipantAsync(string loginContextId, int participantId, bool includeReviewDto) {
            // Null user state overload for the participant-by-id lookup.
            this.GetParticipantAsync(loginContextId, participantId, includeReviewDto, null);
        }
        
        /// <remarks/>
        public void GetParticipantAsync(string loginContextId, int participantId, bool includeReviewDto, object userState) {
            // One-time creation of the GetParticipant completion callback.
            if ((this.GetParticipantOperationCompleted == null)) {
                this.GetParticipantOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetParticipantOperationCompleted);
            }
            // Starts the asynchronous participant-by-id lookup with three arguments in declared
            // order.
            this.InvokeAsync("GetParticipant", new object[] {
                        loginContextId,
                        participantId,
                        includeReviewDto}, this.GetParticipantOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes completion of GetParticipantAsync to GetParticipantCompleted subscribers.
        /// </summary>
        private void OnGetParticipantOperationCompleted(object arg) {
            if ((this.GetParticipantCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes Error and Cancelled through, so a handler must check them before using
                // the result.
                this.GetParticipantCompleted(this, new GetParticipantCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetParticipant1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ParticipantDTO GetParticipant1(string loginContextId, int reviewId, int subjectId, bool includeReviewDto) {
            // Second participant lookup that identifies the participant by review id plus subject
            // id, not by participant id. It is a separate service operation with its own name and
            // SOAP action, so the two lookups never share metadata.
            object[] results = this.Invoke("GetParticipant1", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId,
                        includeReviewDto});
            // Returns the matched participant; a null from the service comes back as null.
            return ((ParticipantDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetParticipant1(string loginContextId, int reviewId, int subjectId, bool includeReviewDto, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of the review-and-subject lookup; reviewId comes before
            // subjectId, matching the synchronous signature.
            return this.BeginInvoke("GetParticipant1", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId,
                        includeReviewDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public ParticipantDTO EndGetParticipant1(System.IAsyncResult asyncResult) {
            // Finishes the review-and-subject lookup and throws any fault from it.
            object[] results = this.EndInvoke(asyncResult);
            // Same cast to ParticipantDTO as GetParticipant1.
            return ((ParticipantDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetParticipant1Async(string loginContextId, int reviewId, int subjectId, bool includeReviewDto) {
            // Forwards to the overload with a user state, passing null.
            this.GetParticipant1Async(loginContextId, reviewId, subjectId, includeReviewDto, null);
        }
        
        /// <remarks/>
        public void GetParticipant1Async(string loginContextId, int reviewId, int subjectId, bool includeReviewDto, object userState) {
            // This callback field is separate from the one used by GetParticipantAsync, so the two
            // lookups raise different completion events.
            if ((this.GetParticipant1OperationCompleted == null)) {
                this.GetParticipant1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetParticipant1OperationCompleted);
            }
            // Queues the review-and-subject lookup with four arguments.
            this.InvokeAsync("GetParticipant1", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId,
                        includeReviewDto}, this.GetParticipant1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetParticipant1Completed for the review-and-subject lookup.
        /// </summary>
        private void OnGetParticipant1OperationCompleted(object arg) {
            if ((this.GetParticipant1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the raw results; reading element 0 out of them happens
                // inside GetParticipant1CompletedEventArgs.
                this.GetParticipant1Completed(this, new GetParticipant1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListParticipants", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ParticipantDTO[] ListParticipants(string loginContextId, int reviewId, bool includeSubjectDto) {
            // Lists the participants of one review. The flag here is includeSubjectDto, not
            // includeReviewDto as in the single-participant lookups.
            object[] results = this.Invoke("ListParticipants", new object[] {
                        loginContextId,
                        reviewId,
                        includeSubjectDto});
            // The response is cast to an array of participants. An empty review may come back as
            // an empty array or as null, depending on what the service sends.
            return ((ParticipantDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListParticipants(string loginContextId, int reviewId, bool includeSubjectDto, System.AsyncCallback callback, object asyncState) {
            // Starts the review participant listing asynchronously.
            return this.BeginInvoke("ListParticipants", new object[] {
                        loginContextId,
                        reviewId,
                        includeSubjectDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public ParticipantDTO[] EndListParticipants(System.IAsyncResult asyncResult) {
            // Completes the listing started by BeginListParticipants, rethrowing any failure.
            object[] results = this.EndInvoke(asyncResult);
            // Element 0 is the participant array.
            return ((ParticipantDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListParticipantsAsync(string loginContextId, int reviewId, bool includeSubjectDto) {
            // Null user state overload for ListParticipantsAsync.
            this.ListParticipantsAsync(loginContextId, reviewId, includeSubjectDto, null);
        }
        
        /// <remarks/>
        public void ListParticipantsAsync(string loginContextId, int reviewId, bool includeSubjectDto, object userState) {
            // Lazily creates the listing completion callback.
            if ((this.ListParticipantsOperationCompleted == null)) {
                this.ListParticipantsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListParticipantsOperationCompleted);
            }
            // Sends the listing request with the review id and flag in declared order.
            this.InvokeAsync("ListParticipants", new object[] {
                        loginContextId,
                        reviewId,
                        includeSubjectDto}, this.ListParticipantsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion of ListParticipantsAsync into ListParticipantsCompletedEventArgs.
        /// </summary>
        private void OnListParticipantsOperationCompleted(object arg) {
            if ((this.ListParticipantsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The user state supplied to ListParticipantsAsync is returned here as UserState.
                this.ListParticipantsCompleted(this, new ListParticipantsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListParticipantsBySubject", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ParticipantDTO[] ListParticipantsBySubject(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto) {
            // All filter criteria travel inside one ListParticipantParamsDTO, so adding a filter
            // changes that DTO and not this signature.
            object[] results = this.Invoke("ListParticipantsBySubject", new object[] {
                        loginContextId,
                        listParticipantParamsDto});
            // Returns the participants matching the filter object as an array.
            return ((ParticipantDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListParticipantsBySubject(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto, System.AsyncCallback callback, object asyncState) {
            // Begins the filtered listing; the DTO reference is held in the parameter array until
            // the request is serialized.
            return this.BeginInvoke("ListParticipantsBySubject", new object[] {
                        loginContextId,
                        listParticipantParamsDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public ParticipantDTO[] EndListParticipantsBySubject(System.IAsyncResult asyncResult) {
            // Finishes the filtered listing or throws its fault.
            object[] results = this.EndInvoke(asyncResult);
            // Same array cast as ListParticipantsBySubject.
            return ((ParticipantDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListParticipantsBySubjectAsync(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto) {
            // Forwards with null as the user state.
            this.ListParticipantsBySubjectAsync(loginContextId, listParticipantParamsDto, null);
        }
        
        /// <remarks/>
        public void ListParticipantsBySubjectAsync(string loginContextId, ListParticipantParamsDTO listParticipantParamsDto, object userState) {
            // Creates the filtered-listing completion callback on first use.
            if ((this.ListParticipantsBySubjectOperationCompleted == null)) {
                this.ListParticipantsBySubjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListParticipantsBySubjectOperationCompleted);
            }
            // Queues the filtered listing request with its two arguments.
            this.InvokeAsync("ListParticipantsBySubject", new object[] {
                        loginContextId,
                        listParticipantParamsDto}, this.ListParticipantsBySubjectOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListParticipantsBySubjectCompleted when an asynchronous filtered listing ends.
        /// </summary>
        private void OnListParticipantsBySubjectOperationCompleted(object arg) {
            if ((this.ListParticipantsBySubjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the completion values into the typed args unchanged.
                this.ListParticipantsBySubjectCompleted(this, new ListParticipantsBySubjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListParticipantsParagraphWatch", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ParticipantDTO[] ListParticipantsParagraphWatch(string loginContextId, int reviewId, int documentId, string paragraphId) {
            // Narrows participants to one paragraph: review id, document id and paragraph id are
            // sent in that order. reviewId and documentId are both int, so swapping them would
            // compile but query the wrong records.
            object[] results = this.Invoke("ListParticipantsParagraphWatch", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        paragraphId});
            // The matching participants come back as an array from element 0.
            return ((ParticipantDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListParticipantsParagraphWatch(string loginContextId, int reviewId, int documentId, string paragraphId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of the paragraph-watch listing, with the same argument order as
            // the synchronous call.
            return this.BeginInvoke("ListParticipantsParagraphWatch", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ParticipantDTO[] EndListParticipantsParagraphWatch(System.IAsyncResult asyncResult) {
            // Blocks until the paragraph-watch listing finishes and rethrows any error from it.
            object[] results = this.EndInvoke(asyncResult);
            // Extracts the participant array as ListParticipantsParagraphWatch does.
            return ((ParticipantDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListParticipantsParagraphWatchAsync(string loginContextId, int reviewId, int documentId, string paragraphId) {
            // Overload without user state, passing null.
            this.ListParticipantsParagraphWatchAsync(loginContextId, reviewId, documentId, paragraphId, null);
        }
        
        /// <remarks/>
        public void ListParticipantsParagraphWatchAsync(string loginContextId, int reviewId, int documentId, string paragraphId, object userState) {
            // One-time creation of the paragraph-watch completion callback.
            if ((this.ListParticipantsParagraphWatchOperationCompleted == null)) {
                this.ListParticipantsParagraphWatchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListParticipantsParagraphWatchOperationCompleted);
            }
            // Starts the paragraph-watch listing asynchronously.
            this.InvokeAsync("ListParticipantsParagraphWatch", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        paragraphId}, this.ListParticipantsParagraphWatchOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays completion of the paragraph-watch listing to
        /// ListParticipantsParagraphWatchCompleted.
        /// </summary>
        private void OnListParticipantsParagraphWatchOperationCompleted(object arg) {
            if ((this.ListParticipantsParagraphWatchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, Cancelled and UserState are forwarded for the handler to inspect.
                this.ListParticipantsParagraphWatchCompleted(this, new ListParticipantsParagraphWatchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveParticipant", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveParticipant(string loginContextId, ParticipantDTO participantDto) {
            // Sends the whole participant record to be stored; the service returns an int in
            // element 0 of the results.
            object[] results = this.Invoke("SaveParticipant", new object[] {
                        loginContextId,
                        participantDto});
            // The return value is unboxed to int, so element 0 must hold a boxed int. A null there
            // would throw during unboxing instead of returning a value.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveParticipant(string loginContextId, ParticipantDTO participantDto, System.AsyncCallback callback, object asyncState) {
            // Begins the save without blocking; EndSaveParticipant gives back the returned int.
            return this.BeginInvoke("SaveParticipant", new object[] {
                        loginContextId,
                        participantDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSaveParticipant(System.IAsyncResult asyncResult) {
            // Waits for the save to finish and rethrows any fault it raised.
            object[] results = this.EndInvoke(asyncResult);
            // Same unboxing as SaveParticipant.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SaveParticipantAsync(string loginContextId, ParticipantDTO participantDto) {
            // Forwards to the user state overload with null.
            this.SaveParticipantAsync(loginContextId, participantDto, null);
        }
        
        /// <remarks/>
        public void SaveParticipantAsync(string loginContextId, ParticipantDTO participantDto, object userState) {
            // The save completion callback is created only the first time SaveParticipantAsync
            // runs.
            if ((this.SaveParticipantOperationCompleted == null)) {
                this.SaveParticipantOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveParticipantOperationCompleted);
            }
            // Queues the save request; the int result reaches subscribers through
            // SaveParticipantCompleted.
            this.InvokeAsync("SaveParticipant", new object[] {
                        loginContextId,
                        participantDto}, this.SaveParticipantOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the asynchronous save completion into SaveParticipantCompletedEventArgs.
        /// </summary>
        private void OnSaveParticipantOperationCompleted(object arg) {
            if ((this.SaveParticipantCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The int result stays boxed inside Results until the typed args read it.
                this.SaveParticipantCompleted(this, new SaveParticipantCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteParticipant", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteParticipant(string loginContextId, int participantId) {
            // The operation returns nothing, so the results array from Invoke is ignored. A failed
            // delete is reported only by an exception thrown from this call.
            this.Invoke("DeleteParticipant", new object[] {
                        loginContextId,
                        participantId});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteParticipant(string loginContextId, int participantId, System.AsyncCallback callback, object asyncState) {
            // Begins the delete request; EndDeleteParticipant is still needed to find out whether
            // it failed.
            return this.BeginInvoke("DeleteParticipant", new object[] {
                        loginContextId,
                        participantId}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteParticipant(System.IAsyncResult asyncResult) {
            // EndInvoke is called only to wait for the delete and surface its fault; there is no
            // value to return.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteParticipantAsync(string loginContextId, int participantId) {
            // Null user state overload for DeleteParticipantAsync.
            this.DeleteParticipantAsync(loginContextId, participantId, null);
        }
        
        /// <remarks/>
        public void DeleteParticipantAsync(string loginContextId, int participantId, object userState) {
            // Creates the delete completion callback on first use and reuses it afterwards.
            if ((this.DeleteParticipantOperationCompleted == null)) {
                this.DeleteParticipantOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteParticipantOperationCompleted);
            }
            // Queues the delete request. Completion is routed through the callback created above,
            // and the result is only a success or failure, since there is no return value.
            this.InvokeAsync("DeleteParticipant", new object[] {
                        loginContextId,
                        participantId}, this.DeleteParticipantOperationCompleted, userState);
        }
    }
}
