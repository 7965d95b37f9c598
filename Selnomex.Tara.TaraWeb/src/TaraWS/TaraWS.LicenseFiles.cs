/*
 * Client-side SOAP proxy calls for license files, email options and review activity. Each remote
 * operation comes in up to three forms: a blocking call, a Begin/End pair and an event-based
 * ...Async call with a private completion handler. Every form hands the operation name and an
 * ordered argument array to the SoapHttpClientProtocol base class. The base class sends it as a
 * document/literal wrapped SOAP request and returns the response values as an object array whose
 * first element is the return value. The event-based form creates one SendOrPostCallback per
 * operation on first use, keeps it in a field for later calls, and its handler turns the base
 * class's completion notice into that operation's typed Completed event.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
 
        /// <remarks/>
        public void UpdateReviewActivityAsync(string loginContextId, int participantId, int activityType, System.DateTime dateTime, object userState) {
            // The callback delegate is created only on the first event-based call and kept in the
            // field, so later calls reuse the same delegate instead of allocating a new one each
            // time.
            if ((this.UpdateReviewActivityOperationCompleted == null)) {
                // Binding to OnUpdateReviewActivityOperationCompleted routes the base class's
                // completion notice through that handler, which is the only path to the public
                // UpdateReviewActivityCompleted event.
                this.UpdateReviewActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateReviewActivityOperationCompleted);
            }
            // InvokeAsync returns at once and the request runs in the background. When it ends,
            // the callback is posted through the SynchronizationContext current at this call, so
            // in a UI or ASP.NET context handlers run there. The base class pairs these four
            // values with the parameters of the proxy method named UpdateReviewActivity by
            // position, so their order matters.
            this.InvokeAsync("UpdateReviewActivity", new object[] {
                        loginContextId,
                        participantId,
                        activityType,
                        dateTime}, this.UpdateReviewActivityOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the argument the base class posts once per finished call, whether the call
        /// succeeded, failed or was cancelled through CancelAsync with the same userState.
        /// </summary>
        private void OnUpdateReviewActivityOperationCompleted(object arg) {
            // With no subscriber the outcome, including any error, goes nowhere, so a caller that
            // needs to see failures must subscribe before starting the call.
            if ((this.UpdateReviewActivityCompleted != null)) {
                // The argument comes from the base class's InvokeAsync as
                // InvokeCompletedEventArgs, so the cast holds for callbacks arriving by this path.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only Error, Cancelled and UserState are passed on; Results is not forwarded.
                // Subscribers learn whether the update finished, failed or was cancelled, and
                // which call it was through the userState they supplied.
                this.UpdateReviewActivityCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListEmailOptions", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsDTO[] ListEmailOptions(string loginContextId, int reviewId) {
            // Invoke blocks the calling thread until the response arrives. It looks up this proxy
            // method by the given name, reads its SoapDocumentMethod attribute for the SOAPAction
            // and namespaces, and serializes the array inside a wrapper element named after the
            // operation. Renaming the method without changing the string breaks the lookup. A SOAP
            // fault from the server surfaces as a SoapException.
            object[] results = this.Invoke("ListEmailOptions", new object[] {
                        loginContextId,
                        reviewId});
            // results[0] is the deserialized return value, already of the array type the
            // serializer was told to expect, so the cast matches. Callers should still be ready
            // for null as well as an empty array.
            return ((SettingsDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListEmailOptions(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            // BeginInvoke starts the same request without blocking and returns the IAsyncResult
            // that EndListEmailOptions needs. The callback, if given, runs when the response is in
            // and is not marshaled back to the caller's context.
            return this.BeginInvoke("ListEmailOptions", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <remarks/>
        public SettingsDTO[] EndListEmailOptions(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the request has not finished yet and rethrows any error the
            // request hit. Pass it only the IAsyncResult returned by BeginListEmailOptions.
            object[] results = this.EndInvoke(asyncResult);
            // As in the blocking form, the first element of the response values is the SettingsDTO
            // array.
            return ((SettingsDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListEmailOptionsAsync(string loginContextId, int reviewId) {
            // Passes a null userState. Handlers then cannot tell overlapping ListEmailOptions
            // calls apart, so callers that start several at once should use the overload with a
            // state object.
            this.ListEmailOptionsAsync(loginContextId, reviewId, null);
        }
        
        /// <remarks/>
        public void ListEmailOptionsAsync(string loginContextId, int reviewId, object userState) {
            // Lazy one-time creation of the completion delegate, shared by every later
            // ListEmailOptionsAsync call on this proxy instance.
            if ((this.ListEmailOptionsOperationCompleted == null)) {
                // The delegate targets this instance, so completions always come back to the proxy
                // that started the call.
                this.ListEmailOptionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListEmailOptionsOperationCompleted);
            }
            // Non-blocking counterpart of the Invoke in ListEmailOptions; the same name and
            // argument order apply, and the result arrives only through ListEmailOptionsCompleted.
            this.InvokeAsync("ListEmailOptions", new object[] {
                        loginContextId,
                        reviewId}, this.ListEmailOptionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs in the synchronization context captured when ListEmailOptionsAsync was called, so
        /// handlers on a UI thread may touch controls directly.
        /// </summary>
        private void OnListEmailOptionsOperationCompleted(object arg) {
            // The event is checked for subscribers before any work is done; without subscribers
            // the result is not read at all.
            if ((this.ListEmailOptionsCompleted != null)) {
                // The base class's argument carries the raw Results array alongside Error,
                // Cancelled and UserState.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Unlike the update call, the whole Results array is forwarded, so subscribers can
                // read the SettingsDTO array once Error is null and Cancelled is false.
                this.ListEmailOptionsCompleted(this, new ListEmailOptionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetLicenseFile", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseFileDTO GetLicenseFile(string loginContextId, int licenseFileId) {
            // Sends the login context and one license file id; the name string must stay equal to
            // this method's name for the base class lookup.
            object[] results = this.Invoke("GetLicenseFile", new object[] {
                        loginContextId,
                        licenseFileId});
            // Returns the single LicenseFileDTO from the first response slot; a response without a
            // result element yields null rather than an exception.
            return ((LicenseFileDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetLicenseFile(string loginContextId, int licenseFileId, System.AsyncCallback callback, object asyncState) {
            // Same request as GetLicenseFile, started without blocking; keep the IAsyncResult for
            // EndGetLicenseFile.
            return this.BeginInvoke("GetLicenseFile", new object[] {
                        loginContextId,
                        licenseFileId}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseFileDTO EndGetLicenseFile(System.IAsyncResult asyncResult) {
            // Blocks until the request started by BeginGetLicenseFile completes, then rethrows any
            // SOAP or transport error it hit.
            object[] results = this.EndInvoke(asyncResult);
            // The first response value is the license file, cast the same way as in the blocking
            // form.
            return ((LicenseFileDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetLicenseFileAsync(string loginContextId, int licenseFileId) {
            // Convenience overload: a null userState means completions of concurrent
            // GetLicenseFile calls look the same to handlers.
            this.GetLicenseFileAsync(loginContextId, licenseFileId, null);
        }
        
        /// <remarks/>
        public void GetLicenseFileAsync(string loginContextId, int licenseFileId, object userState) {
            // Cached on first use, as with every event-based call here; the field stays set for
            // the proxy's lifetime.
            if ((this.GetLicenseFileOperationCompleted == null)) {
                // Points the cached delegate at OnGetLicenseFileOperationCompleted, the handler
                // that raises GetLicenseFileCompleted.
                this.GetLicenseFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLicenseFileOperationCompleted);
            }
            // The id is boxed into the argument array; the base class serializes it using the int
            // parameter type of GetLicenseFile found by name.
            this.InvokeAsync("GetLicenseFile", new object[] {
                        loginContextId,
                        licenseFileId}, this.GetLicenseFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetLicenseFileAsync, called through the captured synchronization
        /// context.
        /// </summary>
        private void OnGetLicenseFileOperationCompleted(object arg) {
            // Skips all work when nothing listens to GetLicenseFileCompleted.
            if ((this.GetLicenseFileCompleted != null)) {
                // Unwraps the base class's completion data into error, cancel flag, state and
                // results.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards everything to GetLicenseFileCompletedEventArgs so subscribers get the
                // LicenseFileDTO along with the error and cancel status.
                this.GetLicenseFileCompleted(this, new GetLicenseFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetMasterLicenseFileForSublicense", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseFileDTO GetMasterLicenseFileForSublicense(string loginContextId, int sublicenseFileId) {
            // The argument is a sublicense file id and the response is a license file; which file
            // comes back is decided by the server, not by this proxy.
            object[] results = this.Invoke("GetMasterLicenseFileForSublicense", new object[] {
                        loginContextId,
                        sublicenseFileId});
            // A null return is possible when the response has no result element, so callers should
            // check before use.
            return ((LicenseFileDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetMasterLicenseFileForSublicense(string loginContextId, int sublicenseFileId, System.AsyncCallback callback, object asyncState) {
            // Starts GetMasterLicenseFileForSublicense without blocking; finish it with
            // EndGetMasterLicenseFileForSublicense.
            return this.BeginInvoke("GetMasterLicenseFileForSublicense", new object[] {
                        loginContextId,
                        sublicenseFileId}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseFileDTO EndGetMasterLicenseFileForSublicense(System.IAsyncResult asyncResult) {
            // Waits for and completes the request, rethrowing any error raised while it ran.
            object[] results = this.EndInvoke(asyncResult);
            // Reads the license file from the first response slot.
            return ((LicenseFileDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetMasterLicenseFileForSublicenseAsync(string loginContextId, int sublicenseFileId) {
            // Overload with null userState; use the three-argument form to correlate or tell apart
            // overlapping calls.
            this.GetMasterLicenseFileForSublicenseAsync(loginContextId, sublicenseFileId, null);
        }
        
        /// <remarks/>
        public void GetMasterLicenseFileForSublicenseAsync(string loginContextId, int sublicenseFileId, object userState) {
            // First event-based call creates the delegate; later calls find the field set and skip
            // this.
            if ((this.GetMasterLicenseFileForSublicenseOperationCompleted == null)) {
                // Binds the completion path for this operation to its own handler, so completions
                // of different operations never mix.
                this.GetMasterLicenseFileForSublicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMasterLicenseFileForSublicenseOperationCompleted);
            }
            // Argument order matches the parameters of GetMasterLicenseFileForSublicense, which
            // the base class finds by this name.
            this.InvokeAsync("GetMasterLicenseFileForSublicense", new object[] {
                        loginContextId,
                        sublicenseFileId}, this.GetMasterLicenseFileForSublicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetMasterLicenseFileForSublicenseAsync.
        /// </summary>
        private void OnGetMasterLicenseFileForSublicenseOperationCompleted(object arg) {
            // No subscriber means the result and any error are discarded.
            if ((this.GetMasterLicenseFileForSublicenseCompleted != null)) {
                // The cast relies on the argument coming from the base class's InvokeAsync.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps results, error, cancel flag and state in the operation's typed event
                // arguments.
                this.GetMasterLicenseFileForSublicenseCompleted(this, new GetMasterLicenseFileForSublicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ExtractLicenseFileFromXml", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseFileDTO ExtractLicenseFileFromXml(string loginContextId, string licenseDetailXml) {
            // The XML text goes as an ordinary string parameter, so the serializer escapes its
            // markup inside the SOAP body instead of embedding it as elements.
            object[] results = this.Invoke("ExtractLicenseFileFromXml", new object[] {
                        loginContextId,
                        licenseDetailXml});
            // The first response value is the LicenseFileDTO the server built from that XML text.
            return ((LicenseFileDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginExtractLicenseFileFromXml(string loginContextId, string licenseDetailXml, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of ExtractLicenseFileFromXml; large XML strings are sent whole in
            // the request body.
            return this.BeginInvoke("ExtractLicenseFileFromXml", new object[] {
                        loginContextId,
                        licenseDetailXml}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseFileDTO EndExtractLicenseFileFromXml(System.IAsyncResult asyncResult) {
            // Finishes the call begun by BeginExtractLicenseFileFromXml and rethrows any error,
            // including a SOAP fault from the server.
            object[] results = this.EndInvoke(asyncResult);
            // Same cast as the blocking form.
            return ((LicenseFileDTO)(results[0]));
        }
        
        /// <remarks/>
        public void ExtractLicenseFileFromXmlAsync(string loginContextId, string licenseDetailXml) {
            // Delegates with a null userState.
            this.ExtractLicenseFileFromXmlAsync(loginContextId, licenseDetailXml, null);
        }
        
        /// <remarks/>
        public void ExtractLicenseFileFromXmlAsync(string loginContextId, string licenseDetailXml, object userState) {
            // Lazily creates the completion delegate for this operation.
            if ((this.ExtractLicenseFileFromXmlOperationCompleted == null)) {
                // Routes completion to OnExtractLicenseFileFromXmlOperationCompleted.
                this.ExtractLicenseFileFromXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExtractLicenseFileFromXmlOperationCompleted);
            }
            // Non-blocking form; the result arrives only through
            // ExtractLicenseFileFromXmlCompleted.
            this.InvokeAsync("ExtractLicenseFileFromXml", new object[] {
                        loginContextId,
                        licenseDetailXml}, this.ExtractLicenseFileFromXmlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once per finished ExtractLicenseFileFromXmlAsync call.
        /// </summary>
        private void OnExtractLicenseFileFromXmlOperationCompleted(object arg) {
            // Nothing is raised when no handler is attached.
            if ((this.ExtractLicenseFileFromXmlCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results are forwarded so subscribers can read the extracted license file when no
                // error occurred.
                this.ExtractLicenseFileFromXmlCompleted(this, new ExtractLicenseFileFromXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetRootLicenseFile", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseFileDTO GetRootLicenseFile(string loginContextId) {
            // Only the login context is sent, so the argument array has one element; the server
            // decides which license file is the root.
            object[] results = this.Invoke("GetRootLicenseFile", new object[] {
                        loginContextId});
            // The root license file is read from the first response slot.
            return ((LicenseFileDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRootLicenseFile(string loginContextId, System.AsyncCallback callback, object asyncState) {
            // Starts GetRootLicenseFile without blocking; the single-element array must match the
            // one-parameter method.
            return this.BeginInvoke("GetRootLicenseFile", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseFileDTO EndGetRootLicenseFile(System.IAsyncResult asyncResult) {
            // Completes the request and rethrows any error it hit.
            object[] results = this.EndInvoke(asyncResult);
            // Casts the first response value to LicenseFileDTO.
            return ((LicenseFileDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetRootLicenseFileAsync(string loginContextId) {
            // Null userState overload.
            this.GetRootLicenseFileAsync(loginContextId, null);
        }
        
        /// <remarks/>
        public void GetRootLicenseFileAsync(string loginContextId, object userState) {
            // Creates the completion delegate only once per proxy instance.
            if ((this.GetRootLicenseFileOperationCompleted == null)) {
                // Routes completion to OnGetRootLicenseFileOperationCompleted.
                this.GetRootLicenseFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRootLicenseFileOperationCompleted);
            }
            // Non-blocking form of the one-argument request.
            this.InvokeAsync("GetRootLicenseFile", new object[] {
                        loginContextId}, this.GetRootLicenseFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetRootLicenseFileAsync.
        /// </summary>
        private void OnGetRootLicenseFileOperationCompleted(object arg) {
            // Skips work when nothing is subscribed.
            if ((this.GetRootLicenseFileCompleted != null)) {
                // The cast depends on the base class supplying InvokeCompletedEventArgs.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the results so subscribers receive the root license file.
                this.GetRootLicenseFileCompleted(this, new GetRootLicenseFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsLicenseFileInGracePeriod", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsLicenseFileInGracePeriod(string loginContextId, int licenseFileId) {
            // Sends the file id and expects a single boolean answer.
            object[] results = this.Invoke("IsLicenseFileInGracePeriod", new object[] {
                        loginContextId,
                        licenseFileId});
            // results[0] holds a boxed bool and is unboxed here; a value of another type would
            // throw InvalidCastException.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsLicenseFileInGracePeriod(string loginContextId, int licenseFileId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; finish it with EndIsLicenseFileInGracePeriod.
            return this.BeginInvoke("IsLicenseFileInGracePeriod", new object[] {
                        loginContextId,
                        licenseFileId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsLicenseFileInGracePeriod(System.IAsyncResult asyncResult) {
            // Waits for the answer and rethrows any error instead of returning false, so a failed
            // call cannot be mistaken for a negative answer.
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the first response value.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsLicenseFileInGracePeriodAsync(string loginContextId, int licenseFileId) {
            // Null userState overload.
            this.IsLicenseFileInGracePeriodAsync(loginContextId, licenseFileId, null);
        }
        
        /// <remarks/>
        public void IsLicenseFileInGracePeriodAsync(string loginContextId, int licenseFileId, object userState) {
            // Cached delegate creation, as for the other operations.
            if ((this.IsLicenseFileInGracePeriodOperationCompleted == null)) {
                // Routes completion to the grace-period handler.
                this.IsLicenseFileInGracePeriodOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsLicenseFileInGracePeriodOperationCompleted);
            }
            // The answer arrives through IsLicenseFileInGracePeriodCompleted.
            this.InvokeAsync("IsLicenseFileInGracePeriod", new object[] {
                        loginContextId,
                        licenseFileId}, this.IsLicenseFileInGracePeriodOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for IsLicenseFileInGracePeriodAsync.
        /// </summary>
        private void OnIsLicenseFileInGracePeriodOperationCompleted(object arg) {
            // No subscriber means the boolean answer is dropped.
            if ((this.IsLicenseFileInGracePeriodCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Subscribers should check Error before reading the answer, since a failed call
                // carries no usable result.
                this.IsLicenseFileInGracePeriodCompleted(this, new IsLicenseFileInGracePeriodCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsLicenseFileInBlacklist", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsLicenseFileInBlacklist(string loginContextId, int licenseFileId) {
            // Same request shape as the grace-period check: login context plus one license file
            // id, with a bool back.
            object[] results = this.Invoke("IsLicenseFileInBlacklist", new object[] {
                        loginContextId,
                        licenseFileId});
            // Unboxes the boolean answer from the first slot.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsLicenseFileInBlacklist(string loginContextId, int licenseFileId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of IsLicenseFileInBlacklist.
            return this.BeginInvoke("IsLicenseFileInBlacklist", new object[] {
                        loginContextId,
                        licenseFileId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsLicenseFileInBlacklist(System.IAsyncResult asyncResult) {
            // Errors surface here as exceptions rather than as a false result.
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the first response value.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsLicenseFileInBlacklistAsync(string loginContextId, int licenseFileId) {
            // Null userState overload.
            this.IsLicenseFileInBlacklistAsync(loginContextId, licenseFileId, null);
        }
        
        /// <remarks/>
        public void IsLicenseFileInBlacklistAsync(string loginContextId, int licenseFileId, object userState) {
            // First-use creation of the completion delegate.
            if ((this.IsLicenseFileInBlacklistOperationCompleted == null)) {
                // Routes completion to the blacklist handler.
                this.IsLicenseFileInBlacklistOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsLicenseFileInBlacklistOperationCompleted);
            }
            // Non-blocking form; the answer arrives through the Completed event.
            this.InvokeAsync("IsLicenseFileInBlacklist", new object[] {
                        loginContextId,
                        licenseFileId}, this.IsLicenseFileInBlacklistOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for IsLicenseFileInBlacklistAsync.
        /// </summary>
        private void OnIsLicenseFileInBlacklistOperationCompleted(object arg) {
            // Without subscribers nothing is raised.
            if ((this.IsLicenseFileInBlacklistCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the answer together with error and cancel status.
                this.IsLicenseFileInBlacklistCompleted(this, new IsLicenseFileInBlacklistCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/HasSelleTraContributorLicense", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasSelleTraContributorLicense(string loginContextId, int licenseFileId) {
            // Asks the server for a boolean about the given license file; the operation name
            // string must keep its exact casing, since the lookup is by name.
            object[] results = this.Invoke("HasSelleTraContributorLicense", new object[] {
                        loginContextId,
                        licenseFileId});
            // Unboxes the boolean answer.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHasSelleTraContributorLicense(string loginContextId, int licenseFileId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of HasSelleTraContributorLicense.
            return this.BeginInvoke("HasSelleTraContributorLicense", new object[] {
                        loginContextId,
                        licenseFileId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndHasSelleTraContributorLicense(System.IAsyncResult asyncResult) {
            // Completes the call and rethrows any failure.
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the first response value.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void HasSelleTraContributorLicenseAsync(string loginContextId, int licenseFileId) {
            // Null userState overload.
            this.HasSelleTraContributorLicenseAsync(loginContextId, licenseFileId, null);
        }
        
        /// <remarks/>
        public void HasSelleTraContributorLicenseAsync(string loginContextId, int licenseFileId, object userState) {
            // Cached completion delegate.
            if ((this.HasSelleTraContributorLicenseOperationCompleted == null)) {
                // Routes completion to its handler.
                this.HasSelleTraContributorLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasSelleTraContributorLicenseOperationCompleted);
            }
            // Non-blocking form of the same request.
            this.InvokeAsync("HasSelleTraContributorLicense", new object[] {
                        loginContextId,
                        licenseFileId}, this.HasSelleTraContributorLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for HasSelleTraContributorLicenseAsync.
        /// </summary>
        private void OnHasSelleTraContributorLicenseOperationCompleted(object arg) {
            // Skips work without subscribers.
            if ((this.HasSelleTraContributorLicenseCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the answer and status to subscribers.
                this.HasSelleTraContributorLicenseCompleted(this, new HasSelleTraContributorLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetAllSublicenseFiles", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseFileDTO[] GetAllSublicenseFiles(string loginContextId, int masterLicenseFileId) {
            // Sends a master license file id and receives an array of license files.
            object[] results = this.Invoke("GetAllSublicenseFiles", new object[] {
                        loginContextId,
                        masterLicenseFileId});
            // The array may be null or empty; callers iterating it should handle both.
            return ((LicenseFileDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllSublicenseFiles(string loginContextId, int masterLicenseFileId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of GetAllSublicenseFiles.
            return this.BeginInvoke("GetAllSublicenseFiles", new object[] {
                        loginContextId,
                        masterLicenseFileId}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseFileDTO[] EndGetAllSublicenseFiles(System.IAsyncResult asyncResult) {
            // Completes the call and rethrows any error.
            object[] results = this.EndInvoke(asyncResult);
            // Casts the first response value to the array type.
            return ((LicenseFileDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllSublicenseFilesAsync(string loginContextId, int masterLicenseFileId) {
            // Null userState overload.
            this.GetAllSublicenseFilesAsync(loginContextId, masterLicenseFileId, null);
        }
        
        /// <remarks/>
        public void GetAllSublicenseFilesAsync(string loginContextId, int masterLicenseFileId, object userState) {
            // Cached completion delegate.
            if ((this.GetAllSublicenseFilesOperationCompleted == null)) {
                // Routes completion to the sublicense handler.
                this.GetAllSublicenseFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllSublicenseFilesOperationCompleted);
            }
            // Result arrives through GetAllSublicenseFilesCompleted.
            this.InvokeAsync("GetAllSublicenseFiles", new object[] {
                        loginContextId,
                        masterLicenseFileId}, this.GetAllSublicenseFilesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetAllSublicenseFilesAsync.
        /// </summary>
        private void OnGetAllSublicenseFilesOperationCompleted(object arg) {
            // No subscriber means the array is discarded.
            if ((this.GetAllSublicenseFilesCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the array with error and cancel status.
                this.GetAllSublicenseFilesCompleted(this, new GetAllSublicenseFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetLicenseFiles", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseFileDTO[] GetLicenseFiles(string loginContextId, int[] licenseFileIds) {
            // The whole id array is one element of the argument array, not spread into it; the
            // serializer writes it as a repeated element inside the request.
            object[] results = this.Invoke("GetLicenseFiles", new object[] {
                        loginContextId,
                        licenseFileIds});
            // Returns the license files the server sends back; this proxy does not check that
            // their count or order matches the requested ids.
            return ((LicenseFileDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetLicenseFiles(string loginContextId, int[] licenseFileIds, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start with the same single array argument.
            return this.BeginInvoke("GetLicenseFiles", new object[] {
                        loginContextId,
                        licenseFileIds}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseFileDTO[] EndGetLicenseFiles(System.IAsyncResult asyncResult) {
            // Completes the call and rethrows any error.
            object[] results = this.EndInvoke(asyncResult);
            // Casts the first response value to the array type.
            return ((LicenseFileDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetLicenseFilesAsync(string loginContextId, int[] licenseFileIds) {
            // Null userState overload.
            this.GetLicenseFilesAsync(loginContextId, licenseFileIds, null);
        }
        
        /// <remarks/>
        public void GetLicenseFilesAsync(string loginContextId, int[] licenseFileIds, object userState) {
            // Cached completion delegate.
            if ((this.GetLicenseFilesOperationCompleted == null)) {
                // Routes completion to its handler.
                this.GetLicenseFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLicenseFilesOperationCompleted);
            }
            // Non-blocking form of GetLicenseFiles.
            this.InvokeAsync("GetLicenseFiles", new object[] {
                        loginContextId,
                        licenseFileIds}, this.GetLicenseFilesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetLicenseFilesAsync.
        /// </summary>
        private void OnGetLicenseFilesOperationCompleted(object arg) {
            // Skips work without subscribers.
            if ((this.GetLicenseFilesCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the array and status to subscribers.
                this.GetLicenseFilesCompleted(this, new GetLicenseFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetAllMasterLicenseFiles", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseFileDTO[] GetAllMasterLicenseFiles(string loginContextId) {
            // One-argument request; only the login context selects what comes back.
            object[] results = this.Invoke("GetAllMasterLicenseFiles", new object[] {
                        loginContextId});
            // Casts the first response value to the array type.
            return ((LicenseFileDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllMasterLicenseFiles(string loginContextId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of GetAllMasterLicenseFiles.
            return this.BeginInvoke("GetAllMasterLicenseFiles", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseFileDTO[] EndGetAllMasterLicenseFiles(System.IAsyncResult asyncResult) {
            // Completes the call and rethrows any error.
            object[] results = this.EndInvoke(asyncResult);
            // Reads the array from the first slot.
            return ((LicenseFileDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllMasterLicenseFilesAsync(string loginContextId) {
            // Null userState overload.
            this.GetAllMasterLicenseFilesAsync(loginContextId, null);
        }
        
        /// <remarks/>
        public void GetAllMasterLicenseFilesAsync(string loginContextId, object userState) {
            // Cached completion delegate.
            if ((this.GetAllMasterLicenseFilesOperationCompleted == null)) {
                // Routes completion to its handler.
                this.GetAllMasterLicenseFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllMasterLicenseFilesOperationCompleted);
            }
            // Non-blocking form with a single-element argument array.
            this.InvokeAsync("GetAllMasterLicenseFiles", new object[] {
                        loginContextId}, this.GetAllMasterLicenseFilesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetAllMasterLicenseFilesAsync.
        /// </summary>
        private void OnGetAllMasterLicenseFilesOperationCompleted(object arg) {
            // Nothing is raised without subscribers.
            if ((this.GetAllMasterLicenseFilesCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the array with error and cancel status.
                this.GetAllMasterLicenseFilesCompleted(this, new GetAllMasterLicenseFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetAllLicenseFiles", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseFileDTO[] GetAllLicenseFiles(string loginContextId) {
            // Like GetAllMasterLicenseFiles, sends only the login context and returns an array of
            // license files.
            object[] results = this.Invoke("GetAllLicenseFiles", new object[] {
                        loginContextId});
            // Casts the first response value to the array type.
            return ((LicenseFileDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllLicenseFiles(string loginContextId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of GetAllLicenseFiles.
            return this.BeginInvoke("GetAllLicenseFiles", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseFileDTO[] EndGetAllLicenseFiles(System.IAsyncResult asyncResult) {
            // Completes the call and rethrows any error.
            object[] results = this.EndInvoke(asyncResult);
            // Reads the array from the first slot.
            return ((LicenseFileDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllLicenseFilesAsync(string loginContextId) {
            // Null userState overload.
            this.GetAllLicenseFilesAsync(loginContextId, null);
        }
        
        /// <remarks/>
        public void GetAllLicenseFilesAsync(string loginContextId, object userState) {
            // Cached completion delegate.
            if ((this.GetAllLicenseFilesOperationCompleted == null)) {
                // Routes completion to its handler.
                this.GetAllLicenseFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllLicenseFilesOperationCompleted);
            }
            // Non-blocking form of GetAllLicenseFiles.
            this.InvokeAsync("GetAllLicenseFiles", new object[] {
                        loginContextId}, this.GetAllLicenseFilesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetAllLicenseFilesAsync.
        /// </summary>
        private void OnGetAllLicenseFilesOperationCompleted(object arg) {
            // Skips work without subscribers.
            if ((this.GetAllLicenseFilesCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the array and status to subscribers.
                this.GetAllLicenseFilesCompleted(this, new GetAllLicenseFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetAllSuballocations", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseCountDTO[] GetAllSuballocations(string loginContextId, int parentLicenseFileId) {
            // Sends a parent license file id; the response type is LicenseCountDTO rather than
            // LicenseFileDTO.
            object[] results = this.Invoke("GetAllSuballocations", new object[] {
                        loginContextId,
                        parentLicenseFileId});
            // Casts the first response value to the LicenseCountDTO array.
            return ((LicenseCountDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllSuballocations(string loginContextId, int parentLicenseFileId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of GetAllSuballocations.
            return this.BeginInvoke("GetAllSuballocations", new object[] {
                        loginContextId,
                        parentLicenseFileId}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseCountDTO[] EndGetAllSuballocations(System.IAsyncResult asyncResult) {
            // Completes the call and rethrows any error.
            object[] results = this.EndInvoke(asyncResult);
            // Reads the count array from the first slot.
            return ((LicenseCountDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllSuballocationsAsync(string loginContextId, int parentLicenseFileId) {
            // Null userState overload.
            this.GetAllSuballocationsAsync(loginContextId, parentLicenseFileId, null);
        }
        
        /// <remarks/>
        public void GetAllSuballocationsAsync(string loginContextId, int parentLicenseFileId, object userState) {
            // Cached completion delegate.
            if ((this.GetAllSuballocationsOperationCompleted == null)) {
                // Routes completion to its handler.
                this.GetAllSuballocationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllSuballocationsOperationCompleted);
            }
            // Non-blocking form of GetAllSuballocations.
            this.InvokeAsync("GetAllSuballocations", new object[] {
                        loginContextId,
                        parentLicenseFileId}, this.GetAllSuballocationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetAllSuballocationsAsync.
        /// </summary>
        private void OnGetAllSuballocationsOperationCompleted(object arg) {
            // No subscriber means the counts are discarded.
            if ((this.GetAllSuballocationsCompleted != null)) {
                // Unwraps the base class's completion data.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the counts with error and cancel status.
                this.GetAllSuballocationsCompleted(this, new GetAllSuballocationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
 
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetLicenseFileConsumptionCounts", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseCountDTO[] GetLicenseFileConsumptionCounts(string loginContextId, int licenseFileId) {
            // Blocking request for one license file's counts, returned as LicenseCountDTO entries
            // like GetAllSuballocations.
            object[] results = this.Invoke("GetLicenseFileConsumptionCounts", new object[] {
                        loginContextId,
                        licenseFileId});
            // Casts the first response value to the count array; null is possible when the
            // response has no result element.
            return ((LicenseCountDTO[])(results[0]));
        }
    }
}
