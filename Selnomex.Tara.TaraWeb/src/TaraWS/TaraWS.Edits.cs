/*
 * Sends document-edit requests to a remote SOAP web service over HTTP and returns its replies as
 * typed objects, one remote operation per group of members on this partial client class. Most
 * operations come in three forms: a blocking call through Invoke, a Begin/End pair on the
 * IAsyncResult pattern, and an event-based XxxAsync call that raises a public XxxCompleted event
 * through a private handler. Every form passes the operation name as a string, and the base class
 * uses that name to find the attributed method that supplies the SOAP action, namespaces and
 * wrapped literal encoding. Arguments travel in an object array in the attributed method's
 * parameter order, and replies come back as an object array with the return value at index zero.
 * Each operation's SendOrPostCallback field is shared instance state, created on the first
 * event-based call and reused afterwards.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public void GetExternalCheckinUrlAsync(string loginContextId, string extSource, object userState) {
            // The completion delegate is built once per client instance and cached in this field,
            // so later GetExternalCheckinUrlAsync calls reuse the same SendOrPostCallback instead
            // of allocating a new one.
            if ((this.GetExternalCheckinUrlOperationCompleted == null)) {
                // Binding to the private handler means every completion passes through
                // OnGetExternalCheckinUrlOperationCompleted, which turns the raw
                // InvokeCompletedEventArgs into typed event args before any subscriber sees them.
                this.GetExternalCheckinUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetExternalCheckinUrlOperationCompleted);
            }
            // InvokeAsync returns at once and does the HTTP exchange in the background. The two
            // values are serialized in this order, which must match the parameter order of the
            // attributed GetExternalCheckinUrl method. userState is handed back unchanged on
            // completion and is the key CancelAsync uses to cancel this call.
            this.InvokeAsync("GetExternalCheckinUrl", new object[] {
                        loginContextId,
                        extSource}, this.GetExternalCheckinUrlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called when the background request ends, posted through the synchronization context that
        /// was current when InvokeAsync started, so a UI caller receives the event on its own
        /// thread.
        /// </summary>
        private void OnGetExternalCheckinUrlOperationCompleted(object arg) {
            // With no subscriber the whole outcome is dropped here, including any Error, and
            // nothing else reports it.
            if ((this.GetExternalCheckinUrlCompleted != null)) {
                // InvokeAsync always hands its completion callback an InvokeCompletedEventArgs,
                // which is why the plain object argument can be cast directly.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are forwarded untouched; a subscriber
                // should check Error and Cancelled before reading the result, because Results
                // carries no reply when the call failed or was cancelled.
                this.GetExternalCheckinUrlCompleted(this, new GetExternalCheckinUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveWordML", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SaveWordML(string loginContextId, System.Xml.XmlNode xdoc, string status) {
            // Invoke blocks the calling thread until the reply arrives. A SOAP fault from the
            // server surfaces as a SoapException and an HTTP failure as a WebException, so nothing
            // is returned in those cases. The XmlNode is written into the request body as literal
            // XML inside the wrapped SaveWordML element.
            object[] results = this.Invoke("SaveWordML", new object[] {
                        loginContextId,
                        xdoc,
                        status});
            // Index zero of the reply array holds the return value; casting a null there to string
            // gives null, so an empty reply reaches the caller as null rather than as an
            // exception.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginSaveWordML(string loginContextId, System.Xml.XmlNode xdoc, string status, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking and returns the IAsyncResult at once. The
            // caller must later pass that IAsyncResult to EndSaveWordML, which is the only place
            // the reply or a failure becomes visible.
            return this.BeginInvoke("SaveWordML", new object[] {
                        loginContextId,
                        xdoc,
                        status}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndSaveWordML(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the request is still running and rethrows any failure from it, so
            // errors raised after BeginSaveWordML returned show up here.
            object[] results = this.EndInvoke(asyncResult);
            // Same index-zero convention as the blocking SaveWordML, so both forms hand back the
            // same string for the same reply.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void SaveWordMLAsync(string loginContextId, System.Xml.XmlNode xdoc, string status) {
            // Passes null as userState, so completion handlers get no token to tell apart several
            // SaveWordML calls that are running at once.
            this.SaveWordMLAsync(loginContextId, xdoc, status, null);
        }
        
        /// <remarks/>
        public void SaveWordMLAsync(string loginContextId, System.Xml.XmlNode xdoc, string status, object userState) {
            // The SaveWordML completion delegate is cached on first use, in the same way as for
            // every other event-based operation in this class.
            if ((this.SaveWordMLOperationCompleted == null)) {
                this.SaveWordMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveWordMLOperationCompleted);
            }
            // The argument order here must stay identical to the blocking SaveWordML and
            // BeginSaveWordML, since all three serialize against the parameter list of the one
            // attributed method.
            this.InvokeAsync("SaveWordML", new object[] {
                        loginContextId,
                        xdoc,
                        status}, this.SaveWordMLOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SaveWordMLCompleted on the caller's synchronization context once the background
        /// request has finished, successfully or not.
        /// </summary>
        private void OnSaveWordMLOperationCompleted(object arg) {
            // Without a subscriber the returned string and any error are discarded.
            if ((this.SaveWordMLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array is wrapped in SaveWordMLCompletedEventArgs together with the
                // error, the cancel flag and the caller's userState.
                this.SaveWordMLCompleted(this, new SaveWordMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveWordML2", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SaveWordML2(string loginContextId, string documentId, string editId, FileContentDTO fc, string status) {
            // Five values go out in this order: login context, document id, edit id, file content
            // and status. Here the document and edit ids travel as strings, whereas GetEdit and
            // the other range operations below take their ids as int.
            object[] results = this.Invoke("SaveWordML2", new object[] {
                        loginContextId,
                        documentId,
                        editId,
                        fc,
                        status});
            // The string reply is read from index zero; a reply with no value becomes null.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveWordML2(string loginContextId, string documentId, string editId, FileContentDTO fc, string status, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of SaveWordML2. The caller keeps the IAsyncResult and passes it to
            // EndSaveWordML2 to obtain the string or the failure.
            return this.BeginInvoke("SaveWordML2", new object[] {
                        loginContextId,
                        documentId,
                        editId,
                        fc,
                        status}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndSaveWordML2(System.IAsyncResult asyncResult) {
            // EndInvoke rethrows server faults and transport errors that happened while the
            // request was running.
            object[] results = this.EndInvoke(asyncResult);
            // Index zero holds the string reply, as in the blocking SaveWordML2.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void SaveWordML2Async(string loginContextId, string documentId, string editId, FileContentDTO fc, string status) {
            // Delegates to the overload that takes userState, passing null as the state.
            this.SaveWordML2Async(loginContextId, documentId, editId, fc, status, null);
        }
        
        /// <remarks/>
        public void SaveWordML2Async(string loginContextId, string documentId, string editId, FileContentDTO fc, string status, object userState) {
            // The SaveWordML2 completion delegate is created on the first event-based call and
            // kept for reuse.
            if ((this.SaveWordML2OperationCompleted == null)) {
                this.SaveWordML2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveWordML2OperationCompleted);
            }
            // The FileContentDTO is serialized by XmlSerializer together with the other four
            // values, in the same order as the attributed SaveWordML2 method declares them.
            this.InvokeAsync("SaveWordML2", new object[] {
                        loginContextId,
                        documentId,
                        editId,
                        fc,
                        status}, this.SaveWordML2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the untyped completion data into SaveWordML2CompletedEventArgs and raises the
        /// event if anyone subscribed.
        /// </summary>
        private void OnSaveWordML2OperationCompleted(object arg) {
            if ((this.SaveWordML2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The caller's userState is returned on the event args, so a handler can match
                // this completion to the call that started it.
                this.SaveWordML2Completed(this, new SaveWordML2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetEdit", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EditDTO GetEdit(string loginContextId, int editId) {
            // editId is an int here and is written as an integer element in the wrapped GetEdit
            // request; the login context id goes first, as in every operation in this class.
            object[] results = this.Invoke("GetEdit", new object[] {
                        loginContextId,
                        editId});
            // The EditDTO is deserialized from the reply and taken from index zero; when the reply
            // carries no edit element the result is null.
            return ((EditDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetEdit(string loginContextId, int editId, System.AsyncCallback callback, object asyncState) {
            // Starts GetEdit without blocking; EndGetEdit must be called with the returned
            // IAsyncResult to receive the EditDTO or the exception.
            return this.BeginInvoke("GetEdit", new object[] {
                        loginContextId,
                        editId}, callback, asyncState);
        }
        
        /// <remarks/>
        public EditDTO EndGetEdit(System.IAsyncResult asyncResult) {
            // Waits if needed and rethrows any failure of the background GetEdit request.
            object[] results = this.EndInvoke(asyncResult);
            // Reads the EditDTO from index zero, in the same way as the blocking GetEdit.
            return ((EditDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetEditAsync(string loginContextId, int editId) {
            // Supplies null as userState to the fuller GetEditAsync overload.
            this.GetEditAsync(loginContextId, editId, null);
        }
        
        /// <remarks/>
        public void GetEditAsync(string loginContextId, int editId, object userState) {
            // The GetEdit completion delegate is allocated once and cached on the instance.
            if ((this.GetEditOperationCompleted == null)) {
                this.GetEditOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEditOperationCompleted);
            }
            // The two values go out in the same order the attributed GetEdit method declares them.
            this.InvokeAsync("GetEdit", new object[] {
                        loginContextId,
                        editId}, this.GetEditOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished GetEdit call to GetEditCompleted on the caller's synchronization
        /// context.
        /// </summary>
        private void OnGetEditOperationCompleted(object arg) {
            // The fetched edit and any error are lost when no handler is attached.
            if ((this.GetEditCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEditCompleted(this, new GetEditCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSmartEditRange", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EditDTO GetSmartEditRange(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection) {
            // Five values in a fixed order: login context, document id as int, modificationCount
            // as int, paragraphId as string, and returnSection as a boolean element. Changing this
            // order without changing the attributed method's parameters would send values under
            // the wrong element names.
            object[] results = this.Invoke("GetSmartEditRange", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        paragraphId,
                        returnSection});
            // The reply is deserialized as an EditDTO, the same type that GetEdit returns, and
            // read from index zero.
            return ((EditDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSmartEditRange(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetSmartEditRange; the values are listed in the same order as
            // the blocking call.
            return this.BeginInvoke("GetSmartEditRange", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        paragraphId,
                        returnSection}, callback, asyncState);
        }
        
        /// <remarks/>
        public EditDTO EndGetSmartEditRange(System.IAsyncResult asyncResult) {
            // Any fault from the background GetSmartEditRange request is rethrown here instead of
            // in BeginGetSmartEditRange.
            object[] results = this.EndInvoke(asyncResult);
            // Index zero holds the EditDTO, or null when the reply has no value.
            return ((EditDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetSmartEditRangeAsync(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection) {
            // Calls the userState overload with null as the state.
            this.GetSmartEditRangeAsync(loginContextId, documentId, modificationCount, paragraphId, returnSection, null);
        }
        
        /// <remarks/>
        public void GetSmartEditRangeAsync(string loginContextId, int documentId, int modificationCount, string paragraphId, bool returnSection, object userState) {
            // The GetSmartEditRange completion delegate is created on first use and reused for
            // later calls on this instance.
            if ((this.GetSmartEditRangeOperationCompleted == null)) {
                this.GetSmartEditRangeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSmartEditRangeOperationCompleted);
            }
            // The arguments keep the attributed method's order, and userState travels separately
            // as the cancellation and matching key.
            this.InvokeAsync("GetSmartEditRange", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        paragraphId,
                        returnSection}, this.GetSmartEditRangeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the raw completion data in GetSmartEditRangeCompletedEventArgs and raises the
        /// public event on the caller's context.
        /// </summary>
        private void OnGetSmartEditRangeOperationCompleted(object arg) {
            if ((this.GetSmartEditRangeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSmartEditRangeCompleted(this, new GetSmartEditRangeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ValidateSmartEditRange", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ValidateSmartEditRange(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto) {
            // Sends one EditDTO together with an EditDTO array; XmlSerializer writes the array as
            // a wrapper element with one child element per item.
            object[] results = this.Invoke("ValidateSmartEditRange", new object[] {
                        loginContextId,
                        documentId,
                        edit,
                        editsDto});
            // results[0] is unboxed to bool, so it must hold a boxed bool; unboxing a null would
            // throw NullReferenceException instead of returning false.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginValidateSmartEditRange(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking ValidateSmartEditRange; the bool answer is available only through
            // EndValidateSmartEditRange.
            return this.BeginInvoke("ValidateSmartEditRange", new object[] {
                        loginContextId,
                        documentId,
                        edit,
                        editsDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndValidateSmartEditRange(System.IAsyncResult asyncResult) {
            // EndInvoke rethrows any fault of the background validation request.
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the answer from index zero, as the blocking form does.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void ValidateSmartEditRangeAsync(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto) {
            // Passes null as userState to the full ValidateSmartEditRangeAsync overload.
            this.ValidateSmartEditRangeAsync(loginContextId, documentId, edit, editsDto, null);
        }
        
        /// <remarks/>
        public void ValidateSmartEditRangeAsync(string loginContextId, int documentId, EditDTO edit, EditDTO[] editsDto, object userState) {
            // The ValidateSmartEditRange completion delegate is cached after the first event-based
            // call.
            if ((this.ValidateSmartEditRangeOperationCompleted == null)) {
                this.ValidateSmartEditRangeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateSmartEditRangeOperationCompleted);
            }
            // Serializes the four values in the attributed method's order and returns immediately;
            // the answer arrives later through ValidateSmartEditRangeCompleted.
            this.InvokeAsync("ValidateSmartEditRange", new object[] {
                        loginContextId,
                        documentId,
                        edit,
                        editsDto}, this.ValidateSmartEditRangeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds ValidateSmartEditRangeCompletedEventArgs from the completion data and raises the
        /// event only when a handler is attached.
        /// </summary>
        private void OnValidateSmartEditRangeOperationCompleted(object arg) {
            if ((this.ValidateSmartEditRangeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateSmartEditRangeCompleted(this, new ValidateSmartEditRangeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetExcelResultText", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CellDTO GetExcelResultText(string loginContextId, int documentId, int modificationCount, string paragraphId) {
            // The parameters are the same as GetSmartEditRange without returnSection: login
            // context, document id, modificationCount and paragraphId, in that order.
            object[] results = this.Invoke("GetExcelResultText", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        paragraphId});
            // The reply is deserialized as a CellDTO and taken from index zero; an empty reply
            // gives null.
            return ((CellDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetExcelResultText(string loginContextId, int documentId, int modificationCount, string paragraphId, System.AsyncCallback callback, object asyncState) {
            // Starts GetExcelResultText without blocking; the CellDTO comes back only through
            // EndGetExcelResultText.
            return this.BeginInvoke("GetExcelResultText", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CellDTO EndGetExcelResultText(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the background GetExcelResultText request.
            object[] results = this.EndInvoke(asyncResult);
            // Reads the CellDTO from index zero, in the same way as the blocking form.
            return ((CellDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetExcelResultTextAsync(string loginContextId, int documentId, int modificationCount, string paragraphId) {
            // Supplies null as userState to the four-argument-plus-state overload.
            this.GetExcelResultTextAsync(loginContextId, documentId, modificationCount, paragraphId, null);
        }
        
        /// <remarks/>
        public void GetExcelResultTextAsync(string loginContextId, int documentId, int modificationCount, string paragraphId, object userState) {
            // The GetExcelResultText completion delegate is created once and then reused.
            if ((this.GetExcelResultTextOperationCompleted == null)) {
                this.GetExcelResultTextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetExcelResultTextOperationCompleted);
            }
            // The arguments go out in the attributed method's order; the reply is delivered later
            // through GetExcelResultTextCompleted.
            this.InvokeAsync("GetExcelResultText", new object[] {
                        loginContextId,
                        documentId,
                        modificationCount,
                        paragraphId}, this.GetExcelResultTextOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the completion into GetExcelResultTextCompletedEventArgs on the caller's
        /// synchronization context.
        /// </summary>
        private void OnGetExcelResultTextOperationCompleted(object arg) {
            if ((this.GetExcelResultTextCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetExcelResultTextCompleted(this, new GetExcelResultTextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetExistingRange", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetExistingRange(string loginContextId, int documentId, EditDTO edit) {
            // Sends the login context, the document id and one EditDTO.
            object[] results = this.Invoke("GetExistingRange", new object[] {
                        loginContextId,
                        documentId,
                        edit});
            // The reply is a string array taken from index zero; depending on the XML returned it
            // may be empty or null, so callers should handle both.
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetExistingRange(string loginContextId, int documentId, EditDTO edit, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetExistingRange; pair it with EndGetExistingRange.
            return this.BeginInvoke("GetExistingRange", new object[] {
                        loginContextId,
                        documentId,
                        edit}, callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndGetExistingRange(System.IAsyncResult asyncResult) {
            // Waits if needed and rethrows any fault of the background request.
            object[] results = this.EndInvoke(asyncResult);
            // Index zero holds the string array, as in the blocking call.
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void GetExistingRangeAsync(string loginContextId, int documentId, EditDTO edit) {
            // Forwards to the userState overload with a null state.
            this.GetExistingRangeAsync(loginContextId, documentId, edit, null);
        }
        
        /// <remarks/>
        public void GetExistingRangeAsync(string loginContextId, int documentId, EditDTO edit, object userState) {
            // The GetExistingRange completion delegate is built lazily and kept on the instance.
            if ((this.GetExistingRangeOperationCompleted == null)) {
                this.GetExistingRangeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetExistingRangeOperationCompleted);
            }
            // Starts the background request with the arguments in the attributed method's order.
            this.InvokeAsync("GetExistingRange", new object[] {
                        loginContextId,
                        documentId,
                        edit}, this.GetExistingRangeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetExistingRangeCompleted with the string array, the error, the cancel flag and
        /// the userState.
        /// </summary>
        private void OnGetExistingRangeOperationCompleted(object arg) {
            if ((this.GetExistingRangeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetExistingRangeCompleted(this, new GetExistingRangeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListEdits", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EditDTO[] ListEdits(string loginContextId, ListEditDTO listEditDto) {
            // The request carries a single ListEditDTO after the login context; the filtering it
            // describes is applied by the server, not here.
            object[] results = this.Invoke("ListEdits", new object[] {
                        loginContextId,
                        listEditDto});
            // Returns the EditDTO array from index zero, which may be null when the reply holds no
            // list element.
            return ((EditDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListEdits(string loginContextId, ListEditDTO listEditDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking ListEdits; the array is obtained through EndListEdits.
            return this.BeginInvoke("ListEdits", new object[] {
                        loginContextId,
                        listEditDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public EditDTO[] EndListEdits(System.IAsyncResult asyncResult) {
            // EndInvoke rethrows errors from the background ListEdits request.
            object[] results = this.EndInvoke(asyncResult);
            // Index zero holds the EditDTO array, as in the blocking form.
            return ((EditDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListEditsAsync(string loginContextId, ListEditDTO listEditDto) {
            // Supplies null as userState to the full ListEditsAsync overload.
            this.ListEditsAsync(loginContextId, listEditDto, null);
        }
        
        /// <remarks/>
        public void ListEditsAsync(string loginContextId, ListEditDTO listEditDto, object userState) {
            // The ListEdits completion delegate is created on the first event-based call.
            if ((this.ListEditsOperationCompleted == null)) {
                this.ListEditsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListEditsOperationCompleted);
            }
            // Sends the two arguments in the attributed method's order without blocking.
            this.InvokeAsync("ListEdits", new object[] {
                        loginContextId,
                        listEditDto}, this.ListEditsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion in ListEditsCompletedEventArgs and raises ListEditsCompleted when
        /// subscribed.
        /// </summary>
        private void OnListEditsOperationCompleted(object arg) {
            if ((this.ListEditsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListEditsCompleted(this, new ListEditsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListEditRole", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ExtendedEditRoleDTO[] ListEditRole(string loginContextId, ListExtendedEditRoleDTO listEditDto) {
            // With the wrapped parameter style, each parameter name becomes the element name in
            // the request, so this ListExtendedEditRoleDTO goes out under the name listEditDto;
            // renaming the parameter would change the message the server receives.
            object[] results = this.Invoke("ListEditRole", new object[] {
                        loginContextId,
                        listEditDto});
            // The reply is an ExtendedEditRoleDTO array read from index zero.
            return ((ExtendedEditRoleDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListEditRole(string loginContextId, ListExtendedEditRoleDTO listEditDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking ListEditRole; the array comes back only through EndListEditRole.
            return this.BeginInvoke("ListEditRole", new object[] {
                        loginContextId,
                        listEditDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public ExtendedEditRoleDTO[] EndListEditRole(System.IAsyncResult asyncResult) {
            // Rethrows any fault raised while the background ListEditRole request ran.
            object[] results = this.EndInvoke(asyncResult);
            // Casts index zero to the ExtendedEditRoleDTO array, as the blocking call does.
            return ((ExtendedEditRoleDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListEditRoleAsync(string loginContextId, ListExtendedEditRoleDTO listEditDto) {
            // Calls the userState overload with null as the state.
            this.ListEditRoleAsync(loginContextId, listEditDto, null);
        }
        
        /// <remarks/>
        public void ListEditRoleAsync(string loginContextId, ListExtendedEditRoleDTO listEditDto, object userState) {
            // The ListEditRole completion delegate is cached after its first creation.
            if ((this.ListEditRoleOperationCompleted == null)) {
                this.ListEditRoleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListEditRoleOperationCompleted);
            }
            // Starts the request with the arguments in the attributed method's order; the result
            // arrives through ListEditRoleCompleted.
            this.InvokeAsync("ListEditRole", new object[] {
                        loginContextId,
                        listEditDto}, this.ListEditRoleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListEditRoleCompleted on the caller's context with the typed event args.
        /// </summary>
        private void OnListEditRoleOperationCompleted(object arg) {
            if ((this.ListEditRoleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListEditRoleCompleted(this, new ListEditRoleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListEditVersions", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EditVersionDTO[] ListEditVersions(string loginContextId, ListEditVersionDTO listEditVersionDto) {
            // Sends one ListEditVersionDTO after the login context and returns the version list
            // the server selects.
            object[] results = this.Invoke("ListEditVersions", new object[] {
                        loginContextId,
                        listEditVersionDto});
            // Index zero holds the EditVersionDTO array, or null when the reply has no list
            // element.
            return ((EditVersionDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListEditVersions(string loginContextId, ListEditVersionDTO listEditVersionDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking ListEditVersions; pair it with EndListEditVersions.
            return this.BeginInvoke("ListEditVersions", new object[] {
                        loginContextId,
                        listEditVersionDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public EditVersionDTO[] EndListEditVersions(System.IAsyncResult asyncResult) {
            // EndInvoke rethrows faults from the background request.
            object[] results = this.EndInvoke(asyncResult);
            return ((EditVersionDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListEditVersionsAsync(string loginContextId, ListEditVersionDTO listEditVersionDto) {
            // Forwards to the userState overload with a null state.
            this.ListEditVersionsAsync(loginContextId, listEditVersionDto, null);
        }
        
        /// <remarks/>
        public void ListEditVersionsAsync(string loginContextId, ListEditVersionDTO listEditVersionDto, object userState) {
            // The ListEditVersions completion delegate is created once and then reused.
            if ((this.ListEditVersionsOperationCompleted == null)) {
                this.ListEditVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListEditVersionsOperationCompleted);
            }
            this.InvokeAsync("ListEditVersions", new object[] {
                        loginContextId,
                        listEditVersionDto}, this.ListEditVersionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds ListEditVersionsCompletedEventArgs and raises the event if a handler is attached.
        /// </summary>
        private void OnListEditVersionsOperationCompleted(object arg) {
            if ((this.ListEditVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListEditVersionsCompleted(this, new ListEditVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListEditHistory", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EditHistoryDTO[] ListEditHistory(string loginContextId, int reviewId, int documentId) {
            // reviewId is sent before documentId, and both are ints, so swapping the two arguments
            // at a call site compiles without error but queries the wrong records.
            object[] results = this.Invoke("ListEditHistory", new object[] {
                        loginContextId,
                        reviewId,
                        documentId});
            // The reply is an EditHistoryDTO array taken from index zero.
            return ((EditHistoryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListEditHistory(string loginContextId, int reviewId, int documentId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking ListEditHistory, with reviewId and documentId in the same order as the
            // blocking call.
            return this.BeginInvoke("ListEditHistory", new object[] {
                        loginContextId,
                        reviewId,
                        documentId}, callback, asyncState);
        }
        
        /// <remarks/>
        public EditHistoryDTO[] EndListEditHistory(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the background ListEditHistory request.
            object[] results = this.EndInvoke(asyncResult);
            return ((EditHistoryDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListEditHistoryAsync(string loginContextId, int reviewId, int documentId) {
            this.ListEditHistoryAsync(loginContextId, reviewId, documentId, null);
        }
        
        /// <remarks/>
        public void ListEditHistoryAsync(string loginContextId, int reviewId, int documentId, object userState) {
            // The ListEditHistory completion delegate is built lazily and cached on the instance.
            if ((this.ListEditHistoryOperationCompleted == null)) {
                this.ListEditHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListEditHistoryOperationCompleted);
            }
            this.InvokeAsync("ListEditHistory", new object[] {
                        loginContextId,
                        reviewId,
                        documentId}, this.ListEditHistoryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ListEditHistoryCompleted with the history array, the error, the cancel flag and
        /// the userState.
        /// </summary>
        private void OnListEditHistoryOperationCompleted(object arg) {
            if ((this.ListEditHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListEditHistoryCompleted(this, new ListEditHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveEdit", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveEdit(string loginContextId, EditDTO editDto) {
            // Sends the EditDTO and returns the integer the server replies with.
            object[] results = this.Invoke("SaveEdit", new object[] {
                        loginContextId,
                        editDto});
            // results[0] is unboxed to int, so it must hold a boxed int; a null there would throw
            // NullReferenceException on unboxing.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveEdit(string loginContextId, EditDTO editDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SaveEdit; the integer comes back only through EndSaveEdit.
            return this.BeginInvoke("SaveEdit", new object[] {
                        loginContextId,
                        editDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSaveEdit(System.IAsyncResult asyncResult) {
            // Waits if needed and rethrows any fault of the background save.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SaveEditAsync(string loginContextId, EditDTO editDto) {
            this.SaveEditAsync(loginContextId, editDto, null);
        }
        
        /// <remarks/>
        public void SaveEditAsync(string loginContextId, EditDTO editDto, object userState) {
            // The SaveEdit completion delegate is created on the first event-based call.
            if ((this.SaveEditOperationCompleted == null)) {
                this.SaveEditOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveEditOperationCompleted);
            }
            this.InvokeAsync("SaveEdit", new object[] {
                        loginContextId,
                        editDto}, this.SaveEditOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SaveEditCompleted with the integer reply wrapped in SaveEditCompletedEventArgs.
        /// </summary>
        private void OnSaveEditOperationCompleted(object arg) {
            if ((this.SaveEditCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveEditCompleted(this, new SaveEditCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveEdit1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveEdit1(string loginContextId, EditDTO editDto) {
            // Has the same signature as SaveEdit but names the SaveEdit1 operation, so the server
            // receives a different SOAP action and request element for the same arguments.
            object[] results = this.Invoke("SaveEdit1", new object[] {
                        loginContextId,
                        editDto});
            // Unboxes the integer reply from index zero, which must therefore hold a boxed int.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveEdit1(string loginContextId, EditDTO editDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SaveEdit1; pair it with EndSaveEdit1.
            return this.BeginInvoke("SaveEdit1", new object[] {
                        loginContextId,
                        editDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSaveEdit1(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the background SaveEdit1 request.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SaveEdit1Async(string loginContextId, EditDTO editDto) {
            this.SaveEdit1Async(loginContextId, editDto, null);
        }
        
        /// <remarks/>
        public void SaveEdit1Async(string loginContextId, EditDTO editDto, object userState) {
            // The SaveEdit1 completion delegate is cached once it has been created.
            if ((this.SaveEdit1OperationCompleted == null)) {
                this.SaveEdit1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveEdit1OperationCompleted);
            }
            this.InvokeAsync("SaveEdit1", new object[] {
                        loginContextId,
                        editDto}, this.SaveEdit1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SaveEdit1Completed with SaveEdit1CompletedEventArgs when a handler is attached.
        /// </summary>
        private void OnSaveEdit1OperationCompleted(object arg) {
            if ((this.SaveEdit1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveEdit1Completed(this, new SaveEdit1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveEditVersion", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveEditVersion(string loginContextId, EditVersionDTO EditVersionDto) {
            // The operation returns nothing, so the reply array from Invoke is ignored; the call
            // still blocks and still throws on a fault. The parameter is named EditVersionDto, and
            // that exact name becomes the element name in the wrapped request.
            this.Invoke("SaveEditVersion", new object[] {
                        loginContextId,
                        EditVersionDto});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveEditVersion(string loginContextId, EditVersionDTO EditVersionDto, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SaveEditVersion; EndSaveEditVersion must still be called, because it is
            // the only place a failure shows.
            return this.BeginInvoke("SaveEditVersion", new object[] {
                        loginContextId,
                        EditVersionDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSaveEditVersion(System.IAsyncResult asyncResult) {
            // Calling EndInvoke completes the call and rethrows any error, even though there is no
            // value to return.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SaveEditVersionAsync(string loginContextId, EditVersionDTO EditVersionDto) {
            this.SaveEditVersionAsync(loginContextId, EditVersionDto, null);
        }
        
        /// <remarks/>
        public void SaveEditVersionAsync(string loginContextId, EditVersionDTO EditVersionDto, object userState) {
            // The SaveEditVersion completion delegate is created on the first event-based call and
            // reused afterwards.
            if ((this.SaveEditVersionOperationCompleted == null)) {
                this.SaveEditVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveEditVersionOperationCompleted);
            }
            // Sends the two arguments in the attributed method's order; completion is reported
            // through SaveEditVersionCompleted.
            this.InvokeAsync("SaveEditVersion", new object[] {
                        loginContextId,
                        EditVersionDto}, this.SaveEditVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Reports completion of the void SaveEditVersion operation on the caller's synchronization
        /// context.
        /// </summary>
        private void OnSaveEditVersionOperationCompleted(object arg) {
            if ((this.SaveEditVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Because the operation has no return value, the plain AsyncCompletedEventArgs is
                // used, carrying only the error, the cancel flag and the userState, and Results is
                // not passed on.
                this.SaveEditVersionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteEditVersion", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteEditVersion(string loginContextId, int editVersionId) {
            // Blocking call that returns nothing; a SoapException or WebException thrown by Invoke
            // is the only sign that the delete did not succeed.
            this.Invoke("DeleteEditVersion", new object[] {
                        loginContextId,
                        editVersionId});
        }
    }
}
