/*
 * Client-side SOAP proxy calls for license files, trusted clients and offline review data, each of
 * which serializes its arguments into a document/literal wrapped SOAP request and turns the reply
 * back into a .NET value. Most operations offer up to three calling styles over one shared
 * pipeline on the base protocol: a blocking call through Invoke, a Begin/End pair built on
 * IAsyncResult, and an event-based Async method that reports through a cached SendOrPostCallback
 * and a Completed event. Every style passes its arguments as an object array whose positions must
 * match the parameters of the attributed method of the same name. Operations that return a value
 * read it from the first entry of the result array. Operations without one ignore the results and
 * raise plain AsyncCompletedEventArgs.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Starts the request and returns at once. The returned IAsyncResult must later be handed
        /// to EndGetLicenseFileConsumptionCounts to get the counts or the error. The callback runs
        /// after the reply arrives, and asyncState is kept on the IAsyncResult for the caller only;
        /// it is never sent to the server.
        /// </summary>
        public System.IAsyncResult BeginGetLicenseFileConsumptionCounts(string loginContextId, int licenseFileId, System.AsyncCallback callback, object asyncState) {
            // The base protocol finds the attributed method by this operation name to read its
            // SOAP settings and parameter list, so the string and the array order (loginContextId,
            // then licenseFileId) must match that method exactly.
            return this.BeginInvoke("GetLicenseFileConsumptionCounts", new object[] {
                        loginContextId,
                        licenseFileId}, callback, asyncState);
        }

        /// <summary>
        /// Blocks if the call has not finished yet. A SOAP fault or transport failure from the
        /// request is thrown here, not from the Begin method, so skipping this call hides errors.
        /// </summary>
        public LicenseCountDTO[] EndGetLicenseFileConsumptionCounts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The first result entry holds the return value. A null entry passes through the cast
            // as null, so callers should handle a null array as well as an empty one.
            return ((LicenseCountDTO[])(results[0]));
        }

        /// <summary>
        /// Passes a null userState, so this call cannot later be singled out by state, for example
        /// when cancelling.
        /// </summary>
        public void GetLicenseFileConsumptionCountsAsync(string loginContextId, int licenseFileId) {
            this.GetLicenseFileConsumptionCountsAsync(loginContextId, licenseFileId, null);
        }

        /// <summary>
        /// Event-based form that returns immediately and delivers its outcome through
        /// GetLicenseFileConsumptionCountsCompleted. The userState comes back on the event args,
        /// which lets one handler tell several outstanding calls apart.
        /// </summary>
        public void GetLicenseFileConsumptionCountsAsync(string loginContextId, int licenseFileId, object userState) {
            // The completion delegate is built on first use and cached in the field. Later calls
            // on this proxy instance reuse it instead of allocating a new one each time.
            if ((this.GetLicenseFileConsumptionCountsOperationCompleted == null)) {
                this.GetLicenseFileConsumptionCountsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLicenseFileConsumptionCountsOperationCompleted);
            }
            // InvokeAsync captures the caller's synchronization context and posts the completion
            // callback back to it. When called from a UI thread, the Completed handlers therefore
            // run on that UI thread.
            this.InvokeAsync("GetLicenseFileConsumptionCounts", new object[] {
                        loginContextId,
                        licenseFileId}, this.GetLicenseFileConsumptionCountsOperationCompleted, userState);
        }
        
        /// <summary>
        /// The base class passes InvokeCompletedEventArgs boxed as object, as the
        /// SendOrPostCallback signature requires. This method casts it back and rewraps it in the
        /// operation's own event args type.
        /// </summary>
        private void OnGetLicenseFileConsumptionCountsOperationCompleted(object arg) {
            // With no subscriber the outcome is dropped, including any Error, and nothing is
            // thrown.
            if ((this.GetLicenseFileConsumptionCountsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are forwarded unchanged. The typed args
                // class does any unpacking of Results for the handler.
                this.GetLicenseFileConsumptionCountsCompleted(this, new GetLicenseFileConsumptionCountsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The attribute sets the SOAPAction header and the request and response namespaces.
        /// Literal use with Wrapped style puts both parameters as child elements inside one element
        /// named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveSublicenseFile", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveSublicenseFile(string loginContextId, LicenseFileDTO licenseFileDto) {
            // Synchronous round trip that holds the calling thread until the response or an
            // exception arrives. A server fault surfaces as a thrown exception, not as a return
            // value.
            object[] results = this.Invoke("SaveSublicenseFile", new object[] {
                        loginContextId,
                        licenseFileDto});
            // Unboxing expects a boxed int in the first entry. A null entry or another type throws
            // here rather than yielding a default.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Takes the same arguments as SaveSublicenseFile plus callback and asyncState. Each Begin
        /// call should be matched by exactly one EndSaveSublicenseFile on the IAsyncResult it
        /// returns.
        /// </summary>
        public System.IAsyncResult BeginSaveSublicenseFile(string loginContextId, LicenseFileDTO licenseFileDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveSublicenseFile", new object[] {
                        loginContextId,
                        licenseFileDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Yields the same int the synchronous SaveSublicenseFile would have returned, or rethrows
        /// the failure recorded during the call.
        /// </summary>
        public int EndSaveSublicenseFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Overload with a null userState, forwarding to the three-argument form.
        /// </summary>
        public void SaveSublicenseFileAsync(string loginContextId, LicenseFileDTO licenseFileDto) {
            this.SaveSublicenseFileAsync(loginContextId, licenseFileDto, null);
        }
        
        /// <summary>
        /// Completion is reported on SaveSublicenseFileCompleted. The cached delegate field is
        /// shared by every SaveSublicenseFileAsync call made on this proxy instance.
        /// </summary>
        public void SaveSublicenseFileAsync(string loginContextId, LicenseFileDTO licenseFileDto, object userState) {
            // First-use initialization: the first async save creates the delegate, and later saves
            // find the field set and skip this branch.
            if ((this.SaveSublicenseFileOperationCompleted == null)) {
                this.SaveSublicenseFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveSublicenseFileOperationCompleted);
            }
            this.InvokeAsync("SaveSublicenseFile", new object[] {
                        loginContextId,
                        licenseFileDto}, this.SaveSublicenseFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the context captured by InvokeAsync and converts the generic completion data
        /// into SaveSublicenseFileCompletedEventArgs.
        /// </summary>
        private void OnSaveSublicenseFileOperationCompleted(object arg) {
            if ((this.SaveSublicenseFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the raw Results array; the saved int sits in its first
                // entry, as in EndSaveSublicenseFile.
                this.SaveSublicenseFileCompleted(this, new SaveSublicenseFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same document/literal wrapped binding as the other operations. Here the four parameters
        /// are written in declaration order: loginContextId, workgroupId, licenseDetailsXml,
        /// existingObjectId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveMasterLicenseFileXml", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveMasterLicenseFileXml(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId) {
            // licenseDetailsXml travels as an ordinary string element, so the serializer escapes
            // its markup as text inside the SOAP body instead of embedding it as XML nodes. For
            // example, a less-than sign in the string is written as an entity.
            object[] results = this.Invoke("SaveMasterLicenseFileXml", new object[] {
                        loginContextId,
                        workgroupId,
                        licenseDetailsXml,
                        existingObjectId});
            // The int in the first result entry is returned as sent by the service; this proxy
            // adds no meaning or checks to it.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Begin form with the same four-argument order as SaveMasterLicenseFileXml. Reordering the
        /// array would mismatch the parameters the protocol reads from that method.
        /// </summary>
        public System.IAsyncResult BeginSaveMasterLicenseFileXml(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveMasterLicenseFileXml", new object[] {
                        loginContextId,
                        workgroupId,
                        licenseDetailsXml,
                        existingObjectId}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call started by BeginSaveMasterLicenseFileXml and unboxes its int result, or
        /// throws the recorded fault.
        /// </summary>
        public int EndSaveMasterLicenseFileXml(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shortcut that forwards all four arguments unchanged.
        /// </summary>
        public void SaveMasterLicenseFileXmlAsync(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId) {
            this.SaveMasterLicenseFileXmlAsync(loginContextId, workgroupId, licenseDetailsXml, existingObjectId, null);
        }
        
        /// <summary>
        /// Event-based form whose result is reported on SaveMasterLicenseFileXmlCompleted through
        /// the lazily cached callback.
        /// </summary>
        public void SaveMasterLicenseFileXmlAsync(string loginContextId, int workgroupId, string licenseDetailsXml, int existingObjectId, object userState) {
            if ((this.SaveMasterLicenseFileXmlOperationCompleted == null)) {
                this.SaveMasterLicenseFileXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveMasterLicenseFileXmlOperationCompleted);
            }
            this.InvokeAsync("SaveMasterLicenseFileXml", new object[] {
                        loginContextId,
                        workgroupId,
                        licenseDetailsXml,
                        existingObjectId}, this.SaveMasterLicenseFileXmlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the outcome only when a handler is attached. Without one, both the result and
        /// any error are lost.
        /// </summary>
        private void OnSaveMasterLicenseFileXmlOperationCompleted(object arg) {
            if ((this.SaveMasterLicenseFileXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveMasterLicenseFileXmlCompleted(this, new SaveMasterLicenseFileXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A void operation: the wrapped response element carries no return value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteLicenseFile", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLicenseFile(string loginContextId, int licenseFileId) {
            // The result array is discarded. Completing without an exception is the only sign that
            // the delete succeeded.
            this.Invoke("DeleteLicenseFile", new object[] {
                        loginContextId,
                        licenseFileId});
        }
        
        /// <summary>
        /// The asynchronous delete still carries both arguments in the same order as the
        /// synchronous one.
        /// </summary>
        public System.IAsyncResult BeginDeleteLicenseFile(string loginContextId, int licenseFileId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteLicenseFile", new object[] {
                        loginContextId,
                        licenseFileId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns nothing but must still be called. It is where a fault from the delete is
        /// rethrown, and it completes the Begin/End pair.
        /// </summary>
        public void EndDeleteLicenseFile(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteLicenseFileAsync(string loginContextId, int licenseFileId) {
            // Forwards with a null userState.
            this.DeleteLicenseFileAsync(loginContextId, licenseFileId, null);
        }
        
        /// <summary>
        /// Reports on DeleteLicenseFileCompleted. Because the operation has no return value, the
        /// event carries only error, cancellation and state.
        /// </summary>
        public void DeleteLicenseFileAsync(string loginContextId, int licenseFileId, object userState) {
            if ((this.DeleteLicenseFileOperationCompleted == null)) {
                this.DeleteLicenseFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteLicenseFileOperationCompleted);
            }
            this.InvokeAsync("DeleteLicenseFile", new object[] {
                        loginContextId,
                        licenseFileId}, this.DeleteLicenseFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Adapts the base completion data to the event for the delete operation.
        /// </summary>
        private void OnDeleteLicenseFileOperationCompleted(object arg) {
            if ((this.DeleteLicenseFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Plain AsyncCompletedEventArgs are used because there are no Results to expose.
                // Handlers check Error and Cancelled to learn the outcome.
                this.DeleteLicenseFileCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The check itself runs on the server. The proxy only ships the XML string and reads back
        /// a single boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsSignatureVerified", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsSignatureVerified(string loginContextId, string licenseDetailsXml) {
            // licenseDetailsXml is sent as escaped string content, just as in
            // SaveMasterLicenseFileXml.
            object[] results = this.Invoke("IsSignatureVerified", new object[] {
                        loginContextId,
                        licenseDetailsXml});
            // Unboxes the boolean verdict. A missing or non-boolean entry throws instead of
            // reading as false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Begin half of the verification call. asyncState stays local and is returned on the
        /// IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginIsSignatureVerified(string loginContextId, string licenseDetailsXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsSignatureVerified", new object[] {
                        loginContextId,
                        licenseDetailsXml}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the server's verdict, or throws if the call failed. A transport error is
        /// therefore never confused with a false result.
        /// </summary>
        public bool EndIsSignatureVerified(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload.
        /// </summary>
        public void IsSignatureVerifiedAsync(string loginContextId, string licenseDetailsXml) {
            this.IsSignatureVerifiedAsync(loginContextId, licenseDetailsXml, null);
        }
        
        /// <summary>
        /// Reports on IsSignatureVerifiedCompleted; the cached delegate is shared by all
        /// verification calls on this instance.
        /// </summary>
        public void IsSignatureVerifiedAsync(string loginContextId, string licenseDetailsXml, object userState) {
            if ((this.IsSignatureVerifiedOperationCompleted == null)) {
                this.IsSignatureVerifiedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsSignatureVerifiedOperationCompleted);
            }
            this.InvokeAsync("IsSignatureVerified", new object[] {
                        loginContextId,
                        licenseDetailsXml}, this.IsSignatureVerifiedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the outcome in IsSignatureVerifiedCompletedEventArgs when a handler is attached.
        /// </summary>
        private void OnIsSignatureVerifiedOperationCompleted(object arg) {
            if ((this.IsSignatureVerifiedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsSignatureVerifiedCompleted(this, new IsSignatureVerifiedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a whole license file object and receives a boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/HasLicenseExpired", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasLicenseExpired(string loginContextId, LicenseFileDTO licenseFileDto) {
            // The DTO is serialized by XmlSerializer, so only its public read/write fields and
            // properties reach the server.
            object[] results = this.Invoke("HasLicenseExpired", new object[] {
                        loginContextId,
                        licenseFileDto});
            // Unboxes the boolean from the first result entry.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Begin form. The DTO is serialized when the request is written, not when this method is
        /// called.
        /// </summary>
        public System.IAsyncResult BeginHasLicenseExpired(string loginContextId, LicenseFileDTO licenseFileDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasLicenseExpired", new object[] {
                        loginContextId,
                        licenseFileDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the boolean or rethrows the failure from the call.
        /// </summary>
        public bool EndHasLicenseExpired(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void HasLicenseExpiredAsync(string loginContextId, LicenseFileDTO licenseFileDto) {
            this.HasLicenseExpiredAsync(loginContextId, licenseFileDto, null);
        }
        
        /// <summary>
        /// Event-based form that reports through HasLicenseExpiredCompleted.
        /// </summary>
        public void HasLicenseExpiredAsync(string loginContextId, LicenseFileDTO licenseFileDto, object userState) {
            if ((this.HasLicenseExpiredOperationCompleted == null)) {
                this.HasLicenseExpiredOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasLicenseExpiredOperationCompleted);
            }
            this.InvokeAsync("HasLicenseExpired", new object[] {
                        loginContextId,
                        licenseFileDto}, this.HasLicenseExpiredOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the completion to HasLicenseExpiredCompleted subscribers.
        /// </summary>
        private void OnHasLicenseExpiredOperationCompleted(object arg) {
            if ((this.HasLicenseExpiredCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasLicenseExpiredCompleted(this, new HasLicenseExpiredCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Asks the server a yes/no question about one workgroup. Only loginContextId and
        /// workgroupId are sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CanCreateSubLicense", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanCreateSubLicense(string loginContextId, int workgroupId) {
            // Array order matches the method signature: login context first, then workgroup id.
            object[] results = this.Invoke("CanCreateSubLicense", new object[] {
                        loginContextId,
                        workgroupId});
            // Unboxes the answer.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the sub-license permission query.
        /// </summary>
        public System.IAsyncResult BeginCanCreateSubLicense(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CanCreateSubLicense", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the query and unboxes its boolean.
        /// </summary>
        public bool EndCanCreateSubLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload.
        /// </summary>
        public void CanCreateSubLicenseAsync(string loginContextId, int workgroupId) {
            this.CanCreateSubLicenseAsync(loginContextId, workgroupId, null);
        }
        
        /// <summary>
        /// Reports on CanCreateSubLicenseCompleted.
        /// </summary>
        public void CanCreateSubLicenseAsync(string loginContextId, int workgroupId, object userState) {
            if ((this.CanCreateSubLicenseOperationCompleted == null)) {
                this.CanCreateSubLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCanCreateSubLicenseOperationCompleted);
            }
            this.InvokeAsync("CanCreateSubLicense", new object[] {
                        loginContextId,
                        workgroupId}, this.CanCreateSubLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the result in CanCreateSubLicenseCompletedEventArgs for subscribers.
        /// </summary>
        private void OnCanCreateSubLicenseOperationCompleted(object arg) {
            if ((this.CanCreateSubLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CanCreateSubLicenseCompleted(this, new CanCreateSubLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as CanCreateSubLicense, but bound to its own SOAPAction and element name, so
        /// the two can't be swapped by editing only the operation string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/CanCreateMasterLicense", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanCreateMasterLicense(string loginContextId, int workgroupId) {
            // The operation name here selects this method's attribute when the request is built.
            object[] results = this.Invoke("CanCreateMasterLicense", new object[] {
                        loginContextId,
                        workgroupId});
            // Unboxes the answer.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the master-license permission query.
        /// </summary>
        public System.IAsyncResult BeginCanCreateMasterLicense(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CanCreateMasterLicense", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the query; a fault from the server is thrown here.
        /// </summary>
        public bool EndCanCreateMasterLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload.
        /// </summary>
        public void CanCreateMasterLicenseAsync(string loginContextId, int workgroupId) {
            this.CanCreateMasterLicenseAsync(loginContextId, workgroupId, null);
        }
        
        /// <summary>
        /// Reports on CanCreateMasterLicenseCompleted.
        /// </summary>
        public void CanCreateMasterLicenseAsync(string loginContextId, int workgroupId, object userState) {
            if ((this.CanCreateMasterLicenseOperationCompleted == null)) {
                this.CanCreateMasterLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCanCreateMasterLicenseOperationCompleted);
            }
            this.InvokeAsync("CanCreateMasterLicense", new object[] {
                        loginContextId,
                        workgroupId}, this.CanCreateMasterLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the result in CanCreateMasterLicenseCompletedEventArgs when a handler is attached.
        /// </summary>
        private void OnCanCreateMasterLicenseOperationCompleted(object arg) {
            if ((this.CanCreateMasterLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CanCreateMasterLicenseCompleted(this, new CanCreateMasterLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches a single trusted client record by its integer id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetTrustedClient", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TrustedClientDTO GetTrustedClient(string loginContextId, int trustedClientId) {
            object[] results = this.Invoke("GetTrustedClient", new object[] {
                        loginContextId,
                        trustedClientId});
            // The reference-type cast lets a null entry through, so a missing record comes back as
            // null rather than throwing.
            return ((TrustedClientDTO)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the single-record fetch.
        /// </summary>
        public System.IAsyncResult BeginGetTrustedClient(string loginContextId, int trustedClientId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTrustedClient", new object[] {
                        loginContextId,
                        trustedClientId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the deserialized record, possibly null, or rethrows the call's failure.
        /// </summary>
        public TrustedClientDTO EndGetTrustedClient(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TrustedClientDTO)(results[0]));
        }
        
        public void GetTrustedClientAsync(string loginContextId, int trustedClientId) {
            this.GetTrustedClientAsync(loginContextId, trustedClientId, null);
        }
        
        /// <summary>
        /// Reports on GetTrustedClientCompleted.
        /// </summary>
        public void GetTrustedClientAsync(string loginContextId, int trustedClientId, object userState) {
            if ((this.GetTrustedClientOperationCompleted == null)) {
                this.GetTrustedClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTrustedClientOperationCompleted);
            }
            this.InvokeAsync("GetTrustedClient", new object[] {
                        loginContextId,
                        trustedClientId}, this.GetTrustedClientOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the completion to GetTrustedClientCompleted subscribers.
        /// </summary>
        private void OnGetTrustedClientOperationCompleted(object arg) {
            if ((this.GetTrustedClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTrustedClientCompleted(this, new GetTrustedClientCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Void operation whose outcome is signalled only by whether it throws. A normal return
        /// means the server raised no fault for serviceRef.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ValidateTrustedClient1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ValidateTrustedClient1(string loginContextId, string serviceRef) {
            // Nothing is read from the result array.
            this.Invoke("ValidateTrustedClient1", new object[] {
                        loginContextId,
                        serviceRef});
        }
        
        public System.IAsyncResult BeginValidateTrustedClient1(string loginContextId, string serviceRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ValidateTrustedClient1", new object[] {
                        loginContextId,
                        serviceRef}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be called to observe a validation failure, because a fault is rethrown only here.
        /// </summary>
        public void EndValidateTrustedClient1(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void ValidateTrustedClient1Async(string loginContextId, string serviceRef) {
            this.ValidateTrustedClient1Async(loginContextId, serviceRef, null);
        }
        
        /// <summary>
        /// Reports on ValidateTrustedClient1Completed. A validation failure shows up in Error, not
        /// as a return value.
        /// </summary>
        public void ValidateTrustedClient1Async(string loginContextId, string serviceRef, object userState) {
            if ((this.ValidateTrustedClient1OperationCompleted == null)) {
                this.ValidateTrustedClient1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateTrustedClient1OperationCompleted);
            }
            this.InvokeAsync("ValidateTrustedClient1", new object[] {
                        loginContextId,
                        serviceRef}, this.ValidateTrustedClient1OperationCompleted, userState);
        }
        
        private void OnValidateTrustedClient1OperationCompleted(object arg) {
            if ((this.ValidateTrustedClient1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Plain AsyncCompletedEventArgs are used, as for the other void operations.
                this.ValidateTrustedClient1Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes only the login context, so the server decides which clients are visible.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListTrustedClients", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TrustedClientDTO[] ListTrustedClients(string loginContextId) {
            // The request array has a single entry.
            object[] results = this.Invoke("ListTrustedClients", new object[] {
                        loginContextId});
            // May be null or empty; both cases reach the caller unchanged.
            return ((TrustedClientDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginListTrustedClients(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListTrustedClients", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the list call and casts the first entry to the array type.
        /// </summary>
        public TrustedClientDTO[] EndListTrustedClients(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TrustedClientDTO[])(results[0]));
        }
        
        public void ListTrustedClientsAsync(string loginContextId) {
            this.ListTrustedClientsAsync(loginContextId, null);
        }
        
        /// <summary>
        /// Event-based form that reports through ListTrustedClientsCompleted.
        /// </summary>
        public void ListTrustedClientsAsync(string loginContextId, object userState) {
            if ((this.ListTrustedClientsOperationCompleted == null)) {
                this.ListTrustedClientsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListTrustedClientsOperationCompleted);
            }
            this.InvokeAsync("ListTrustedClients", new object[] {
                        loginContextId}, this.ListTrustedClientsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the list in ListTrustedClientsCompletedEventArgs when a handler is attached.
        /// </summary>
        private void OnListTrustedClientsOperationCompleted(object arg) {
            if ((this.ListTrustedClientsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListTrustedClientsCompleted(this, new ListTrustedClientsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a trusted client DTO and returns the int the server reports for the saved record.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveTrustedClient", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveTrustedClient(string loginContextId, TrustedClientDTO dto) {
            // The DTO is serialized through its public members, as with the license file DTOs.
            object[] results = this.Invoke("SaveTrustedClient", new object[] {
                        loginContextId,
                        dto});
            // Unboxes the int result; a null entry would throw here.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginSaveTrustedClient(string loginContextId, TrustedClientDTO dto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveTrustedClient", new object[] {
                        loginContextId,
                        dto}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the save and unboxes the int, or rethrows the failure.
        /// </summary>
        public int EndSaveTrustedClient(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void SaveTrustedClientAsync(string loginContextId, TrustedClientDTO dto) {
            this.SaveTrustedClientAsync(loginContextId, dto, null);
        }
        
        /// <summary>
        /// Reports on SaveTrustedClientCompleted.
        /// </summary>
        public void SaveTrustedClientAsync(string loginContextId, TrustedClientDTO dto, object userState) {
            if ((this.SaveTrustedClientOperationCompleted == null)) {
                this.SaveTrustedClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveTrustedClientOperationCompleted);
            }
            this.InvokeAsync("SaveTrustedClient", new object[] {
                        loginContextId,
                        dto}, this.SaveTrustedClientOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the completion to SaveTrustedClientCompleted subscribers.
        /// </summary>
        private void OnSaveTrustedClientOperationCompleted(object arg) {
            if ((this.SaveTrustedClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveTrustedClientCompleted(this, new SaveTrustedClientCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Void delete of one trusted client by id; success is the absence of an exception.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteTrustedClient", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteTrustedClient(string loginContextId, int trustedClientId) {
            this.Invoke("DeleteTrustedClient", new object[] {
                        loginContextId,
                        trustedClientId});
        }
        
        public System.IAsyncResult BeginDeleteTrustedClient(string loginContextId, int trustedClientId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteTrustedClient", new object[] {
                        loginContextId,
                        trustedClientId}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be called to surface a fault from the asynchronous delete.
        /// </summary>
        public void EndDeleteTrustedClient(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteTrustedClientAsync(string loginContextId, int trustedClientId) {
            this.DeleteTrustedClientAsync(loginContextId, trustedClientId, null);
        }
        
        /// <summary>
        /// Reports on DeleteTrustedClientCompleted, which carries no result.
        /// </summary>
        public void DeleteTrustedClientAsync(string loginContextId, int trustedClientId, object userState) {
            if ((this.DeleteTrustedClientOperationCompleted == null)) {
                this.DeleteTrustedClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteTrustedClientOperationCompleted);
            }
            this.InvokeAsync("DeleteTrustedClient", new object[] {
                        loginContextId,
                        trustedClientId}, this.DeleteTrustedClientOperationCompleted, userState);
        }
        
        private void OnDeleteTrustedClientOperationCompleted(object arg) {
            if ((this.DeleteTrustedClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only error, cancellation and user state are passed to handlers.
                this.DeleteTrustedClientCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The return attribute marks the byte array as base64Binary, so the bytes travel as base64
        /// text in the response element and are decoded back into a byte array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/MakeOfflineDataPacket", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] MakeOfflineDataPacket(string loginContextId, int reviewId) {
            // Requests a packet for one review id.
            object[] results = this.Invoke("MakeOfflineDataPacket", new object[] {
                        loginContextId,
                        reviewId});
            // Base64 adds about one third on the wire: a 1,000,000-byte packet is sent as
            // ceil(1,000,000 / 3) × 4 = 1,333,336 characters before decoding. A null entry comes
            // back as a null array.
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginMakeOfflineDataPacket(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MakeOfflineDataPacket", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the decoded bytes, or rethrows the failure from the call.
        /// </summary>
        public byte[] EndMakeOfflineDataPacket(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void MakeOfflineDataPacketAsync(string loginContextId, int reviewId) {
            this.MakeOfflineDataPacketAsync(loginContextId, reviewId, null);
        }
        
        /// <summary>
        /// Reports on MakeOfflineDataPacketCompleted; the whole packet is held in memory in the
        /// Results array.
        /// </summary>
        public void MakeOfflineDataPacketAsync(string loginContextId, int reviewId, object userState) {
            if ((this.MakeOfflineDataPacketOperationCompleted == null)) {
                this.MakeOfflineDataPacketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMakeOfflineDataPacketOperationCompleted);
            }
            this.InvokeAsync("MakeOfflineDataPacket", new object[] {
                        loginContextId,
                        reviewId}, this.MakeOfflineDataPacketOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the packet in MakeOfflineDataPacketCompletedEventArgs for subscribers.
        /// </summary>
        private void OnMakeOfflineDataPacketOperationCompleted(object arg) {
            if ((this.MakeOfflineDataPacketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MakeOfflineDataPacketCompleted(this, new MakeOfflineDataPacketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same review-id input as MakeOfflineDataPacket, but returns a structured DTO instead of
        /// raw bytes.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/PrepareOfflineDataPackage", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OfflineDataPackageDTO PrepareOfflineDataPackage(string loginContextId, int reviewId) {
            // Array order is login context, then review id.
            object[] results = this.Invoke("PrepareOfflineDataPackage", new object[] {
                        loginContextId,
                        reviewId});
            // Reference cast: a null entry yields a null package.
            return ((OfflineDataPackageDTO)(results[0]));
        }
        
        /// <summary>
        /// Begin form. The package is only available after the matching End call.
        /// </summary>
        public System.IAsyncResult BeginPrepareOfflineDataPackage(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PrepareOfflineDataPackage", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and casts the first result entry to the package DTO, or rethrows the
        /// failure.
        /// </summary>
        public OfflineDataPackageDTO EndPrepareOfflineDataPackage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((OfflineDataPackageDTO)(results[0]));
        }
    }
}
