/*
 * Client-side proxy methods that call document, review-document, edit-version, report and listing
 * operations on a remote SOAP web service through the SoapHttpClientProtocol base class. Each call
 * packs its arguments into an object array in signature order and passes it, with the operation
 * name, to one of three base-class calls: Invoke for a blocking call, BeginInvoke and EndInvoke
 * for the IAsyncResult pattern, or InvokeAsync for the event pattern. In the event pattern, a
 * per-operation SendOrPostCallback field is created on first use and routes the finished call to
 * an On...Completed method, which wraps the outcome in a typed event-args object and raises the
 * matching Completed event. Element 0 of every returned object array is the operation's return
 * value and is cast to the typed result. The name strings must equal the names of the attributed
 * synchronous methods, because the base class finds the serialization metadata by that name.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// The first attribute argument is sent as the SOAPAction header and must match the
        /// service's action for this operation. Wrapped style puts all parameters inside one
        /// request element named after the method, in the request namespace. Literal use means
        /// XmlSerializer rules apply, not SOAP encoding.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetDocument2", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentDTO GetDocument2(string loginContextId, int documentId, int reviewId) {
            // Invoke finds this method's metadata by the name string, serializes the array
            // elements as its parameters by position, sends the request and blocks until the
            // response is parsed. A SOAP fault from the service surfaces here as a SoapException.
            // The order is documentId then reviewId, the reverse of GetReviewDocument.
            object[] results = this.Invoke("GetDocument2", new object[] {
                        loginContextId,
                        documentId,
                        reviewId});
            // results[0] holds the deserialized return value, and any out parameters would follow
            // it. A reference-type cast lets a null result through, so callers get a null
            // DocumentDTO rather than an exception.
            return ((DocumentDTO)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking and returns at once. The callback, if any, runs
        /// when the response arrives, and asyncState comes back through IAsyncResult.AsyncState.
        /// The result is only obtained by passing the returned IAsyncResult to EndGetDocument2.
        /// </summary>
        public System.IAsyncResult BeginGetDocument2(string loginContextId, int documentId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocument2", new object[] {
                        loginContextId,
                        documentId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the call started by BeginGetDocument2 finishes. Any transport error or SOAP
        /// fault recorded during the call is thrown from here rather than from Begin.
        /// </summary>
        public DocumentDTO EndGetDocument2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocumentDTO)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState, so the Completed handler sees null in UserState and cannot tell
        /// this call apart from other null-state calls.
        /// </summary>
        public void GetDocument2Async(string loginContextId, int documentId, int reviewId) {
            this.GetDocument2Async(loginContextId, documentId, reviewId, null);
        }
        
        /// <summary>
        /// Event-based variant that returns immediately and later raises GetDocument2Completed.
        /// InvokeAsync captures the caller's SynchronizationContext, so in a UI application the
        /// event fires on the thread that started the call. A non-null userState is echoed in the
        /// event args and can be passed to CancelAsync. Overlapping calls on one proxy need
        /// distinct userState objects.
        /// </summary>
        public void GetDocument2Async(string loginContextId, int documentId, int reviewId, object userState) {
            // The delegate is built on the first event-style call and stored, so later calls reuse
            // the same instance instead of allocating a new one each time.
            if ((this.GetDocument2OperationCompleted == null)) {
                this.GetDocument2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocument2OperationCompleted);
            }
            // The array order must follow GetDocument2's own parameter list, because InvokeAsync
            // serializes the values against that method's metadata.
            this.InvokeAsync("GetDocument2", new object[] {
                        loginContextId,
                        documentId,
                        reviewId}, this.GetDocument2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Called through the stored delegate once the request ends, with arg holding the base
        /// class's InvokeCompletedEventArgs. If nothing is subscribed, the outcome is dropped,
        /// including any Error.
        /// </summary>
        private void OnGetDocument2OperationCompleted(object arg) {
            if ((this.GetDocument2Completed != null)) {
                // The cast is needed because SendOrPostCallback only passes an object.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed on unchanged, with this proxy
                // as sender, so a handler shared by several proxies can tell them apart.
                this.GetDocument2Completed(this, new GetDocument2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same pattern as GetDocument2, but with this operation's own action and request element
        /// name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetReviewDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReviewDocumentDTO GetReviewDocument(string loginContextId, int reviewId, int documentId) {
            // The order is reviewId then documentId, mirroring this signature. Both are int, so
            // swapping them at a call site compiles and sends the wrong IDs without any error from
            // the client.
            object[] results = this.Invoke("GetReviewDocument", new object[] {
                        loginContextId,
                        reviewId,
                        documentId});
            // A null result passes through the cast as a null ReviewDocumentDTO.
            return ((ReviewDocumentDTO)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; the reviewId-then-documentId order also applies here.
        /// </summary>
        public System.IAsyncResult BeginGetReviewDocument(string loginContextId, int reviewId, int documentId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetReviewDocument", new object[] {
                        loginContextId,
                        reviewId,
                        documentId}, callback, asyncState);
        }
        
        /// <summary>
        /// Any failure from the call is thrown here, and the cast takes element 0 as the DTO.
        /// </summary>
        public ReviewDocumentDTO EndGetReviewDocument(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReviewDocumentDTO)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetReviewDocumentAsync(string loginContextId, int reviewId, int documentId) {
            this.GetReviewDocumentAsync(loginContextId, reviewId, documentId, null);
        }
        
        /// <summary>
        /// The Completed event is raised on the SynchronizationContext captured here. The userState
        /// identifies this call for CancelAsync and in the event args.
        /// </summary>
        public void GetReviewDocumentAsync(string loginContextId, int reviewId, int documentId, object userState) {
            if ((this.GetReviewDocumentOperationCompleted == null)) {
                this.GetReviewDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReviewDocumentOperationCompleted);
            }
            // Passed in the same order as the synchronous call, because both resolve to the same
            // GetReviewDocument metadata.
            this.InvokeAsync("GetReviewDocument", new object[] {
                        loginContextId,
                        reviewId,
                        documentId}, this.GetReviewDocumentOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber to GetReviewDocumentCompleted, the result and any error are
        /// discarded.
        /// </summary>
        private void OnGetReviewDocumentOperationCompleted(object arg) {
            if ((this.GetReviewDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the untyped outcome so handlers receive a
                // ReviewDocumentCompletedEventArgs-style object specific to this operation.
                this.GetReviewDocumentCompleted(this, new GetReviewDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The return attribute below marks the result as base64Binary. The response carries the
        /// bytes as base64 text, and XmlSerializer decodes it back into a byte array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetDocumentContents", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetDocumentContents(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO) {
            // The DocMarkUpParamsDTO is serialized by XmlSerializer as a nested element built from
            // its public members.
            object[] results = this.Invoke("GetDocumentContents", new object[] {
                        loginContextId,
                        docMarkUpParamsDTO});
            // Element 0 is the fully decoded byte array, so the whole content sits in memory at
            // once. A large document means a large request buffer and a large array.
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of the contents request; the byte array is only available from
        /// EndGetDocumentContents.
        /// </summary>
        public System.IAsyncResult BeginGetDocumentContents(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocumentContents", new object[] {
                        loginContextId,
                        docMarkUpParamsDTO}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for completion, throws any recorded failure, and casts element 0 to the decoded
        /// bytes.
        /// </summary>
        public byte[] EndGetDocumentContents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetDocumentContentsAsync(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO) {
            this.GetDocumentContentsAsync(loginContextId, docMarkUpParamsDTO, null);
        }
        
        /// <summary>
        /// Returns at once; GetDocumentContentsCompleted is raised later on the captured
        /// SynchronizationContext.
        /// </summary>
        public void GetDocumentContentsAsync(string loginContextId, DocMarkUpParamsDTO docMarkUpParamsDTO, object userState) {
            if ((this.GetDocumentContentsOperationCompleted == null)) {
                // Created once on first use and reused for every later event-style contents call.
                this.GetDocumentContentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocumentContentsOperationCompleted);
            }
            this.InvokeAsync("GetDocumentContents", new object[] {
                        loginContextId,
                        docMarkUpParamsDTO}, this.GetDocumentContentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Without a subscriber, the downloaded bytes and any error are discarded.
        /// </summary>
        private void OnGetDocumentContentsOperationCompleted(object arg) {
            if ((this.GetDocumentContentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocumentContentsCompleted(this, new GetDocumentContentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The lowercase name is part of the wire contract: in Wrapped style the request element is
        /// named after the method. Renaming it changes what the service receives, and the name
        /// strings in all three invoke calls must change with it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/isPdfDocumentWithMap", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool isPdfDocumentWithMap(string loginContextId, string formatName, int documentId, int modificationCount) {
            // Four arguments by position. documentId and modificationCount are adjacent ints, so
            // their order at the call site matters.
            object[] results = this.Invoke("isPdfDocumentWithMap", new object[] {
                        loginContextId,
                        formatName,
                        documentId,
                        modificationCount});
            // Unboxing to bool: a null in element 0 would throw NullReferenceException rather than
            // yield false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; the Begin and End method names keep the lowercase operation name as
        /// it stands.
        /// </summary>
        public System.IAsyncResult BeginisPdfDocumentWithMap(string loginContextId, string formatName, int documentId, int modificationCount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("isPdfDocumentWithMap", new object[] {
                        loginContextId,
                        formatName,
                        documentId,
                        modificationCount}, callback, asyncState);
        }
        
        /// <summary>
        /// The same unboxing rule as the synchronous call applies to element 0 here.
        /// </summary>
        public bool EndisPdfDocumentWithMap(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void isPdfDocumentWithMapAsync(string loginContextId, string formatName, int documentId, int modificationCount) {
            this.isPdfDocumentWithMapAsync(loginContextId, formatName, documentId, modificationCount, null);
        }
        
        /// <summary>
        /// Returns immediately; isPdfDocumentWithMapCompleted carries the bool result later.
        /// </summary>
        public void isPdfDocumentWithMapAsync(string loginContextId, string formatName, int documentId, int modificationCount, object userState) {
            if ((this.isPdfDocumentWithMapOperationCompleted == null)) {
                this.isPdfDocumentWithMapOperationCompleted = new System.Threading.SendOrPostCallback(this.OnisPdfDocumentWithMapOperationCompleted);
            }
            // The name string must match the lowercase method name exactly, or the base class
            // cannot find the metadata.
            this.InvokeAsync("isPdfDocumentWithMap", new object[] {
                        loginContextId,
                        formatName,
                        documentId,
                        modificationCount}, this.isPdfDocumentWithMapOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the bool result and any error are discarded.
        /// </summary>
        private void OnisPdfDocumentWithMapOperationCompleted(object arg) {
            if ((this.isPdfDocumentWithMapCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.isPdfDocumentWithMapCompleted(this, new isPdfDocumentWithMapCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches one edit version by its id; only the login context and that id are sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetEditVersion", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EditVersionDTO GetEditVersion(string loginContextId, int editVersionId) {
            // Two arguments: the login context id and editVersionId.
            object[] results = this.Invoke("GetEditVersion", new object[] {
                        loginContextId,
                        editVersionId});
            // The same EditVersionDTO type is returned by ProcessEditVersion, so both can feed the
            // same display or update code.
            return ((EditVersionDTO)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; EndGetEditVersion returns the DTO.
        /// </summary>
        public System.IAsyncResult BeginGetEditVersion(string loginContextId, int editVersionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEditVersion", new object[] {
                        loginContextId,
                        editVersionId}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0.
        /// </summary>
        public EditVersionDTO EndGetEditVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EditVersionDTO)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetEditVersionAsync(string loginContextId, int editVersionId) {
            this.GetEditVersionAsync(loginContextId, editVersionId, null);
        }
        
        /// <summary>
        /// GetEditVersionCompleted is raised later on the SynchronizationContext captured by
        /// InvokeAsync.
        /// </summary>
        public void GetEditVersionAsync(string loginContextId, int editVersionId, object userState) {
            if ((this.GetEditVersionOperationCompleted == null)) {
                this.GetEditVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEditVersionOperationCompleted);
            }
            this.InvokeAsync("GetEditVersion", new object[] {
                        loginContextId,
                        editVersionId}, this.GetEditVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the outcome is dropped.
        /// </summary>
        private void OnGetEditVersionOperationCompleted(object arg) {
            if ((this.GetEditVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEditVersionCompleted(this, new GetEditVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends an XmlNode alongside scalar values. With Literal use the node's markup is written
        /// as-is inside its parameter element, so the node must form a well-formed fragment.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ProcessEditVersion", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EditVersionDTO ProcessEditVersion(string loginContextId, int editId, int editVersionId, string status, System.Xml.XmlNode xdoc, string fileName) {
            // Six arguments in signature order. editId and editVersionId are adjacent ints, and
            // status and fileName are both strings separated by the node, so misordered arguments
            // still compile.
            object[] results = this.Invoke("ProcessEditVersion", new object[] {
                        loginContextId,
                        editId,
                        editVersionId,
                        status,
                        xdoc,
                        fileName});
            // Returns an EditVersionDTO, the same shape GetEditVersion yields for a stored
            // version.
            return ((EditVersionDTO)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start with the same six arguments in the same order.
        /// </summary>
        public System.IAsyncResult BeginProcessEditVersion(string loginContextId, int editId, int editVersionId, string status, System.Xml.XmlNode xdoc, string fileName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ProcessEditVersion", new object[] {
                        loginContextId,
                        editId,
                        editVersionId,
                        status,
                        xdoc,
                        fileName}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0 to EditVersionDTO.
        /// </summary>
        public EditVersionDTO EndProcessEditVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EditVersionDTO)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void ProcessEditVersionAsync(string loginContextId, int editId, int editVersionId, string status, System.Xml.XmlNode xdoc, string fileName) {
            this.ProcessEditVersionAsync(loginContextId, editId, editVersionId, status, xdoc, fileName, null);
        }
        
        /// <summary>
        /// The xdoc node is read when the request is serialized, which may happen after this method
        /// returns, so callers should not modify it until the Completed event fires.
        /// </summary>
        public void ProcessEditVersionAsync(string loginContextId, int editId, int editVersionId, string status, System.Xml.XmlNode xdoc, string fileName, object userState) {
            if ((this.ProcessEditVersionOperationCompleted == null)) {
                this.ProcessEditVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProcessEditVersionOperationCompleted);
            }
            // The order must match ProcessEditVersion's parameters.
            this.InvokeAsync("ProcessEditVersion", new object[] {
                        loginContextId,
                        editId,
                        editVersionId,
                        status,
                        xdoc,
                        fileName}, this.ProcessEditVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber to ProcessEditVersionCompleted, the outcome is discarded.
        /// </summary>
        private void OnProcessEditVersionOperationCompleted(object arg) {
            if ((this.ProcessEditVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProcessEditVersionCompleted(this, new ProcessEditVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a byte array sent as base64, as GetDocumentContents does. commentSelection is an
        /// XmlNode written literally, and paramDto is serialized from its public members.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetShortReconReportAsWord", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetShortReconReportAsWord(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            // Five arguments by position: XML node, int, bool, then DTO.
            object[] results = this.Invoke("GetShortReconReportAsWord", new object[] {
                        loginContextId,
                        commentSelection,
                        reviewId,
                        supportRichText,
                        paramDto});
            // Element 0 is the decoded byte array in full.
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; EndGetShortReconReportAsWord returns the bytes.
        /// </summary>
        public System.IAsyncResult BeginGetShortReconReportAsWord(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetShortReconReportAsWord", new object[] {
                        loginContextId,
                        commentSelection,
                        reviewId,
                        supportRichText,
                        paramDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0 to byte[].
        /// </summary>
        public byte[] EndGetShortReconReportAsWord(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetShortReconReportAsWordAsync(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            this.GetShortReconReportAsWordAsync(loginContextId, commentSelection, reviewId, supportRichText, paramDto, null);
        }
        
        /// <summary>
        /// GetShortReconReportAsWordCompleted is raised later on the captured
        /// SynchronizationContext.
        /// </summary>
        public void GetShortReconReportAsWordAsync(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, object userState) {
            if ((this.GetShortReconReportAsWordOperationCompleted == null)) {
                this.GetShortReconReportAsWordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetShortReconReportAsWordOperationCompleted);
            }
            this.InvokeAsync("GetShortReconReportAsWord", new object[] {
                        loginContextId,
                        commentSelection,
                        reviewId,
                        supportRichText,
                        paramDto}, this.GetShortReconReportAsWordOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the report bytes and any error are discarded.
        /// </summary>
        private void OnGetShortReconReportAsWordOperationCompleted(object arg) {
            if ((this.GetShortReconReportAsWordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetShortReconReportAsWordCompleted(this, new GetShortReconReportAsWordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Its parameters and return type are identical to GetShortReconReportAsWord; only the
        /// operation name and action differ. When copying code between the two, the three name
        /// strings and the attribute must all be updated.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetReconReportAsWord", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetReconReportAsWord(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            // Same five-argument order as the short report.
            object[] results = this.Invoke("GetReconReportAsWord", new object[] {
                        loginContextId,
                        commentSelection,
                        reviewId,
                        supportRichText,
                        paramDto});
            // Element 0 is the decoded byte array.
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; EndGetReconReportAsWord returns the bytes.
        /// </summary>
        public System.IAsyncResult BeginGetReconReportAsWord(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetReconReportAsWord", new object[] {
                        loginContextId,
                        commentSelection,
                        reviewId,
                        supportRichText,
                        paramDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0.
        /// </summary>
        public byte[] EndGetReconReportAsWord(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetReconReportAsWordAsync(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto) {
            this.GetReconReportAsWordAsync(loginContextId, commentSelection, reviewId, supportRichText, paramDto, null);
        }
        
        /// <summary>
        /// GetReconReportAsWordCompleted is raised later through
        /// OnGetReconReportAsWordOperationCompleted.
        /// </summary>
        public void GetReconReportAsWordAsync(string loginContextId, System.Xml.XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, object userState) {
            if ((this.GetReconReportAsWordOperationCompleted == null)) {
                this.GetReconReportAsWordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReconReportAsWordOperationCompleted);
            }
            this.InvokeAsync("GetReconReportAsWord", new object[] {
                        loginContextId,
                        commentSelection,
                        reviewId,
                        supportRichText,
                        paramDto}, this.GetReconReportAsWordOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the result is discarded.
        /// </summary>
        private void OnGetReconReportAsWordOperationCompleted(object arg) {
            if ((this.GetReconReportAsWordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReconReportAsWordCompleted(this, new GetReconReportAsWordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns an array of ReviewDocumentDTO for one review. The two bool flags are sent as
        /// given, and the client does no filtering.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListReviewDocuments", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReviewDocumentDTO[] ListReviewDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) {
            // includeReferenceOnly and includeNonPrepared are adjacent bools, so swapping them at
            // a call site compiles and silently changes the request.
            object[] results = this.Invoke("ListReviewDocuments", new object[] {
                        loginContextId,
                        reviewId,
                        includeReferenceOnly,
                        includeNonPrepared});
            // XmlSerializer yields null when the array element is absent and an empty array when
            // it is present but empty, so callers should handle both.
            return ((ReviewDocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start with the same flag order.
        /// </summary>
        public System.IAsyncResult BeginListReviewDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListReviewDocuments", new object[] {
                        loginContextId,
                        reviewId,
                        includeReferenceOnly,
                        includeNonPrepared}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0 to the array.
        /// </summary>
        public ReviewDocumentDTO[] EndListReviewDocuments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReviewDocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void ListReviewDocumentsAsync(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) {
            this.ListReviewDocumentsAsync(loginContextId, reviewId, includeReferenceOnly, includeNonPrepared, null);
        }
        
        /// <summary>
        /// ListReviewDocumentsCompleted is raised later on the captured SynchronizationContext.
        /// </summary>
        public void ListReviewDocumentsAsync(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared, object userState) {
            if ((this.ListReviewDocumentsOperationCompleted == null)) {
                this.ListReviewDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListReviewDocumentsOperationCompleted);
            }
            this.InvokeAsync("ListReviewDocuments", new object[] {
                        loginContextId,
                        reviewId,
                        includeReferenceOnly,
                        includeNonPrepared}, this.ListReviewDocumentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the list and any error are discarded.
        /// </summary>
        private void OnListReviewDocumentsOperationCompleted(object arg) {
            if ((this.ListReviewDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListReviewDocumentsCompleted(this, new ListReviewDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Keyed only by documentId, unlike ListReviewDocuments, which takes a reviewId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListReviewDocumentsForDocument", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReviewDocumentDTO[] ListReviewDocumentsForDocument(string loginContextId, int documentId) {
            // Two arguments: the login context id and documentId.
            object[] results = this.Invoke("ListReviewDocumentsForDocument", new object[] {
                        loginContextId,
                        documentId});
            // The null-versus-empty array rule of ListReviewDocuments applies here as well.
            return ((ReviewDocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; EndListReviewDocumentsForDocument returns the array.
        /// </summary>
        public System.IAsyncResult BeginListReviewDocumentsForDocument(string loginContextId, int documentId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListReviewDocumentsForDocument", new object[] {
                        loginContextId,
                        documentId}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0.
        /// </summary>
        public ReviewDocumentDTO[] EndListReviewDocumentsForDocument(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReviewDocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void ListReviewDocumentsForDocumentAsync(string loginContextId, int documentId) {
            this.ListReviewDocumentsForDocumentAsync(loginContextId, documentId, null);
        }
        
        /// <summary>
        /// The Completed event is raised later through
        /// OnListReviewDocumentsForDocumentOperationCompleted.
        /// </summary>
        public void ListReviewDocumentsForDocumentAsync(string loginContextId, int documentId, object userState) {
            if ((this.ListReviewDocumentsForDocumentOperationCompleted == null)) {
                this.ListReviewDocumentsForDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListReviewDocumentsForDocumentOperationCompleted);
            }
            this.InvokeAsync("ListReviewDocumentsForDocument", new object[] {
                        loginContextId,
                        documentId}, this.ListReviewDocumentsForDocumentOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the outcome is dropped.
        /// </summary>
        private void OnListReviewDocumentsForDocumentOperationCompleted(object arg) {
            if ((this.ListReviewDocumentsForDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListReviewDocumentsForDocumentCompleted(this, new ListReviewDocumentsForDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a reviewId and returns ReviewDocumentDTO items, like ListReviewDocuments but
        /// without the two flags.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListReviewDocumentsForCloning", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReviewDocumentDTO[] ListReviewDocumentsForCloning(string loginContextId, int reviewId) {
            // Two arguments: the login context id and reviewId.
            object[] results = this.Invoke("ListReviewDocumentsForCloning", new object[] {
                        loginContextId,
                        reviewId});
            // Element 0 is cast to the array and may be null.
            return ((ReviewDocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; EndListReviewDocumentsForCloning returns the array.
        /// </summary>
        public System.IAsyncResult BeginListReviewDocumentsForCloning(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListReviewDocumentsForCloning", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0.
        /// </summary>
        public ReviewDocumentDTO[] EndListReviewDocumentsForCloning(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReviewDocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void ListReviewDocumentsForCloningAsync(string loginContextId, int reviewId) {
            this.ListReviewDocumentsForCloningAsync(loginContextId, reviewId, null);
        }
        
        /// <summary>
        /// ListReviewDocumentsForCloningCompleted is raised later on the captured
        /// SynchronizationContext.
        /// </summary>
        public void ListReviewDocumentsForCloningAsync(string loginContextId, int reviewId, object userState) {
            if ((this.ListReviewDocumentsForCloningOperationCompleted == null)) {
                this.ListReviewDocumentsForCloningOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListReviewDocumentsForCloningOperationCompleted);
            }
            this.InvokeAsync("ListReviewDocumentsForCloning", new object[] {
                        loginContextId,
                        reviewId}, this.ListReviewDocumentsForCloningOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the result is discarded.
        /// </summary>
        private void OnListReviewDocumentsForCloningOperationCompleted(object arg) {
            if ((this.ListReviewDocumentsForCloningCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListReviewDocumentsForCloningCompleted(this, new ListReviewDocumentsForCloningCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same arguments as ListReviewDocuments but returns DocumentDTO items instead of
        /// ReviewDocumentDTO.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListDocuments", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentDTO[] ListDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) {
            // The flag order matches ListReviewDocuments.
            object[] results = this.Invoke("ListDocuments", new object[] {
                        loginContextId,
                        reviewId,
                        includeReferenceOnly,
                        includeNonPrepared});
            // The null-versus-empty array rule applies to element 0.
            return ((DocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Uses only the blocking Invoke, so the calling thread waits for the full response.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListWordControls", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WordControlDTO[] ListWordControls(string loginContextId, int reviewId, int documentId) {
            // The order is reviewId then documentId, the same as GetReviewDocument and the reverse
            // of GetDocument2.
            object[] results = this.Invoke("ListWordControls", new object[] {
                        loginContextId,
                        reviewId,
                        documentId});
            // Element 0 is cast to a WordControlDTO array, which may be null.
            return ((WordControlDTO[])(results[0]));
        }

        /// <summary>
        /// Begin half of ListDocuments. It sits apart from its synchronous method, but the name
        /// string still ties it to that method's metadata.
        /// </summary>
        public System.IAsyncResult BeginListDocuments(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListDocuments", new object[] {
                        loginContextId,
                        reviewId,
                        includeReferenceOnly,
                        includeNonPrepared}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0 to the DocumentDTO
        /// array.
        /// </summary>
        public DocumentDTO[] EndListDocuments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void ListDocumentsAsync(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared) {
            this.ListDocumentsAsync(loginContextId, reviewId, includeReferenceOnly, includeNonPrepared, null);
        }
        
        /// <summary>
        /// ListDocumentsCompleted is raised later on the SynchronizationContext captured by
        /// InvokeAsync.
        /// </summary>
        public void ListDocumentsAsync(string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared, object userState) {
            if ((this.ListDocumentsOperationCompleted == null)) {
                this.ListDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListDocumentsOperationCompleted);
            }
            this.InvokeAsync("ListDocuments", new object[] {
                        loginContextId,
                        reviewId,
                        includeReferenceOnly,
                        includeNonPrepared}, this.ListDocumentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the outcome is dropped.
        /// </summary>
        private void OnListDocumentsOperationCompleted(object arg) {
            if ((this.ListDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListDocumentsCompleted(this, new ListDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is a separate operation from ListDocuments: it selects by workgroupId and folderId
        /// instead of by review. The numeric suffix is part of the wire element name and action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListDocuments1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentDTO[] ListDocuments1(string loginContextId, int workgroupId, int folderId) {
            // Three arguments in order: the login context id, workgroupId and folderId.
            object[] results = this.Invoke("ListDocuments1", new object[] {
                        loginContextId,
                        workgroupId,
                        folderId});
            // Element 0 is cast to the DocumentDTO array and may be null.
            return ((DocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; EndListDocuments1 returns the array.
        /// </summary>
        public System.IAsyncResult BeginListDocuments1(string loginContextId, int workgroupId, int folderId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListDocuments1", new object[] {
                        loginContextId,
                        workgroupId,
                        folderId}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure recorded during the call, then casts element 0.
        /// </summary>
        public DocumentDTO[] EndListDocuments1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocumentDTO[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void ListDocuments1Async(string loginContextId, int workgroupId, int folderId) {
            this.ListDocuments1Async(loginContextId, workgroupId, folderId, null);
        }
        
        /// <summary>
        /// Completion goes through the ListDocuments1OperationCompleted delegate, which is set to
        /// OnListDocuments1OperationCompleted on first use, as for the other operations.
        /// </summary>
        public void ListDocuments1Async(string loginContextId, int workgroupId, int folderId, object userState) {
            if ((this.ListDocuments1OperationCompleted == null)) {
                this.ListDocuments1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnListDocuments1OperationCompleted);
            }
            // The name string must stay "ListDocuments1" to match the attributed method above.
            this.InvokeAsync("ListDocuments1", new object[] {
                        loginContextId,
                        workgroupId,
                        folderId}, this.ListDocuments1OperationCompleted, userState);
        }
    }
}
