/*
 * Wraps remote SOAP operations for subjects, participant colors, permission sets, reports,
 * passwords and workgroup role checks behind typed .NET methods on one client object. Every
 * operation is reachable in three ways that all end up in the base protocol class: a blocking call
 * through Invoke, a Begin/End pair through BeginInvoke and EndInvoke, and an event-style XAsync
 * method through InvokeAsync. Completion of an XAsync call is routed to a private
 * OnXOperationCompleted handler, which converts the base class's InvokeCompletedEventArgs into the
 * operation's own event arguments and raises the matching Completed event. The SendOrPostCallback
 * for each operation lives in a per-instance field that is created on the first XAsync call and
 * reused afterwards. Arguments always travel as an object array in parameter order, and replies
 * come back as an object array whose first element holds the return value.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        public LoginMethodDTO EndGetLoginMethod(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the call tied to this IAsyncResult has finished and rethrows
            // any transport error or SOAP fault from that exchange. The asyncResult must be the
            // one returned when this operation was started with BeginInvoke.
            object[] results = this.EndInvoke(asyncResult);
            // The base class has already deserialized the reply into the declared return type, so
            // element 0 is the LoginMethodDTO and the cast only restores the static type. Any out
            // or ref values would sit at later indexes, and this operation reads none.
            return ((LoginMethodDTO)(results[0]));
        }

        /// <remarks/>
        public void GetLoginMethodAsync(string accessKey, string extSource, string authenticator) {
            // Forwards to the four-argument overload with a null userState, so subscribers to
            // GetLoginMethodCompleted see UserState as null and cannot tell concurrent calls apart
            // by it.
            this.GetLoginMethodAsync(accessKey, extSource, authenticator, null);
        }

        /// <remarks/>
        public void GetLoginMethodAsync(string accessKey, string extSource, string authenticator, object userState) {
            // The completion delegate is built once per client instance and cached in this field.
            // Every GetLoginMethodAsync call on the same client, including overlapping ones,
            // therefore completes through the same handler and differs only in its UserState.
            if ((this.GetLoginMethodOperationCompleted == null)) {
                this.GetLoginMethodOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLoginMethodOperationCompleted);
            }
            // InvokeAsync returns at once. The base class records the caller's synchronization
            // context and later posts the completion callback there, which lets a UI thread handle
            // GetLoginMethodCompleted without marshalling. userState is carried through unchanged
            // and comes back in the event arguments.
            this.InvokeAsync("GetLoginMethod", new object[] {
                        accessKey,
                        extSource,
                        authenticator}, this.GetLoginMethodOperationCompleted, userState);
        }

        /// <summary>
        /// Runs on the posted context once the GetLoginMethod exchange has ended, whether it
        /// succeeded, failed or was cancelled. arg is the completion record built by the base
        /// class.
        /// </summary>
        private void OnGetLoginMethodOperationCompleted(object arg) {
            // With no subscriber the outcome, including any error, is dropped without a trace. A
            // caller that needs the login method must attach a handler before the reply arrives.
            if ((this.GetLoginMethodCompleted != null)) {
                // arg is typed object only because SendOrPostCallback requires that signature. The
                // cast is what gives access to Results, Error, Cancelled and UserState.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw Results array is passed on as it is, together with the error, the
                // cancellation flag and the caller's token, and the client itself is the event
                // sender.
                this.GetLoginMethodCompleted(this, new GetLoginMethodCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/FillParticipantColor", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode FillParticipantColor(string accessKey, int reviewId) {
            // Blocking call. Invoke writes accessKey and then reviewId as child elements of the
            // wrapped FillParticipantColor request element, sends it and waits for the reply. The
            // base class maps array entries to the method's parameters by position, so reordering
            // the array would send values under the wrong element names.
            object[] results = this.Invoke("FillParticipantColor", new object[] {
                        accessKey,
                        reviewId});
            // The response element is returned as a raw XmlNode rather than as a typed object, so
            // reading its structure is left entirely to the caller.
            return ((System.Xml.XmlNode)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginFillParticipantColor(string accessKey, int reviewId, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking. callback may be null, in which case the
            // caller waits on or polls the returned IAsyncResult and then calls
            // EndFillParticipantColor to collect the node.
            return this.BeginInvoke("FillParticipantColor", new object[] {
                        accessKey,
                        reviewId}, callback, asyncState);
        }

        /// <remarks/>
        public System.Xml.XmlNode EndFillParticipantColor(System.IAsyncResult asyncResult) {
            // If the operation is still running this call blocks. A SOAP fault or network error
            // raised during the exchange surfaces here, not in BeginFillParticipantColor.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }

        /// <remarks/>
        public void FillParticipantColorAsync(string accessKey, int reviewId) {
            // Same as the overload below with a null userState.
            this.FillParticipantColorAsync(accessKey, reviewId, null);
        }

        /// <remarks/>
        public void FillParticipantColorAsync(string accessKey, int reviewId, object userState) {
            // The delegate field is shared by every FillParticipantColorAsync call on this client.
            // It is only created while still null, so later calls reuse the first instance.
            if ((this.FillParticipantColorOperationCompleted == null)) {
                this.FillParticipantColorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFillParticipantColorOperationCompleted);
            }
            // Queues the request. The node produced by the service reaches subscribers through
            // FillParticipantColorCompleted, never through a return value.
            this.InvokeAsync("FillParticipantColor", new object[] {
                        accessKey,
                        reviewId}, this.FillParticipantColorOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for FillParticipantColorAsync. It is invoked with the base class's
        /// record of the finished call.
        /// </summary>
        private void OnFillParticipantColorOperationCompleted(object arg) {
            // Subscribers are checked at completion time, not at call time. A handler attached
            // after FillParticipantColorAsync returns but before the reply arrives still receives
            // the result.
            if ((this.FillParticipantColorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the untyped result array to FillParticipantColorCompleted along with the
                // error, cancellation and userState values of this particular call.
                this.FillParticipantColorCompleted(this, new FillParticipantColorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetParticipantColor", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetParticipantColor(string accessKey, int subjectId, System.Xml.XmlNode colorMap) {
            // Sends three wrapped parameters. colorMap is an XmlNode, so its content is written
            // into the request as XML rather than being serialized from a typed object. Its type
            // matches what FillParticipantColor returns, so that reply can be supplied here
            // directly.
            object[] results = this.Invoke("GetParticipantColor", new object[] {
                        accessKey,
                        subjectId,
                        colorMap});
            // If element 0 is null, the cast yields null rather than throwing, because string is a
            // reference type. Callers should be ready for a null color.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginGetParticipantColor(string accessKey, int subjectId, System.Xml.XmlNode colorMap, System.AsyncCallback callback, object asyncState) {
            // Uses the same argument order as the blocking overload. asyncState comes back as
            // AsyncState on the returned IAsyncResult, where the callback can read it.
            return this.BeginInvoke("GetParticipantColor", new object[] {
                        accessKey,
                        subjectId,
                        colorMap}, callback, asyncState);
        }

        /// <remarks/>
        public string EndGetParticipantColor(System.IAsyncResult asyncResult) {
            // Waits for completion if needed, rethrows any failure from the exchange, and then
            // returns the string answer from element 0.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GetParticipantColorAsync(string accessKey, int subjectId, System.Xml.XmlNode colorMap) {
            // Passes a null userState to the full overload.
            this.GetParticipantColorAsync(accessKey, subjectId, colorMap, null);
        }

        /// <remarks/>
        public void GetParticipantColorAsync(string accessKey, int subjectId, System.Xml.XmlNode colorMap, object userState) {
            // Creates the completion delegate the first time any GetParticipantColorAsync call
            // runs on this client and keeps it for later calls.
            if ((this.GetParticipantColorOperationCompleted == null)) {
                this.GetParticipantColorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetParticipantColorOperationCompleted);
            }
            // The XmlNode argument is captured by reference in the array. Changes made to colorMap
            // before serialization actually happens could therefore end up in the request.
            this.InvokeAsync("GetParticipantColor", new object[] {
                        accessKey,
                        subjectId,
                        colorMap}, this.GetParticipantColorOperationCompleted, userState);
        }

        /// <summary>
        /// Receives the posted completion for GetParticipantColorAsync on the context that started
        /// the call.
        /// </summary>
        private void OnGetParticipantColorOperationCompleted(object arg) {
            // An empty event means no listener, and the string result is discarded along with any
            // error.
            if ((this.GetParticipantColorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw results are wrapped in GetParticipantColorCompletedEventArgs for
                // subscribers, and the sender is this client.
                this.GetParticipantColorCompleted(this, new GetParticipantColorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListPermissionSets", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PermissionSetDTO[] ListPermissionSets(string accessKey, string permissionType) {
            // Invoke deserializes the reply into an array of PermissionSetDTO. The client passes
            // permissionType through as given, with no checking of its own.
            object[] results = this.Invoke("ListPermissionSets", new object[] {
                        accessKey,
                        permissionType});
            // Casting a null element 0 produces a null array without an error, so code that
            // iterates the result should guard against null as well as against an empty array.
            return ((PermissionSetDTO[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginListPermissionSets(string accessKey, string permissionType, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of ListPermissionSets. The returned IAsyncResult must later be
            // given to EndListPermissionSets to obtain the array.
            return this.BeginInvoke("ListPermissionSets", new object[] {
                        accessKey,
                        permissionType}, callback, asyncState);
        }

        /// <remarks/>
        public PermissionSetDTO[] EndListPermissionSets(System.IAsyncResult asyncResult) {
            // Same array extraction as the blocking form, performed once the asynchronous exchange
            // has finished. Failures from the exchange are rethrown here.
            object[] results = this.EndInvoke(asyncResult);
            return ((PermissionSetDTO[])(results[0]));
        }

        /// <remarks/>
        public void ListPermissionSetsAsync(string accessKey, string permissionType) {
            // Forwards with a null userState.
            this.ListPermissionSetsAsync(accessKey, permissionType, null);
        }

        /// <remarks/>
        public void ListPermissionSetsAsync(string accessKey, string permissionType, object userState) {
            // Lazily creates the shared delegate for ListPermissionSetsAsync completions.
            if ((this.ListPermissionSetsOperationCompleted == null)) {
                this.ListPermissionSetsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListPermissionSetsOperationCompleted);
            }
            // Returns immediately. The array arrives later through ListPermissionSetsCompleted on
            // the caller's captured context.
            this.InvokeAsync("ListPermissionSets", new object[] {
                        accessKey,
                        permissionType}, this.ListPermissionSetsOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for ListPermissionSetsAsync.
        /// </summary>
        private void OnListPermissionSetsOperationCompleted(object arg) {
            // Nothing happens if no handler is attached.
            if ((this.ListPermissionSetsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Hands the unconverted result array and status to ListPermissionSetsCompleted
                // subscribers.
                this.ListPermissionSetsCompleted(this, new ListPermissionSetsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GenerateReport", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GenerateReport(string loginContextId, string reportType, ReportParamsDTO reportParams) {
            // From here on the operations take loginContextId as their first argument instead of
            // accessKey. reportParams is a DTO, so it is serialized as a nested element whose
            // children come from that type's public members.
            object[] results = this.Invoke("GenerateReport", new object[] {
                        loginContextId,
                        reportType,
                        reportParams});
            // Element 0 is the string reply, and a null entry passes through the cast as null.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginGenerateReport(string loginContextId, string reportType, ReportParamsDTO reportParams, System.AsyncCallback callback, object asyncState) {
            // Starts GenerateReport without waiting. The three arguments are captured now, so
            // changing reportParams after this call and before it is sent could affect the
            // request.
            return this.BeginInvoke("GenerateReport", new object[] {
                        loginContextId,
                        reportType,
                        reportParams}, callback, asyncState);
        }

        /// <remarks/>
        public string EndGenerateReport(System.IAsyncResult asyncResult) {
            // Blocks until the report call finishes and returns its string, or throws what the
            // exchange threw.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GenerateReportAsync(string loginContextId, string reportType, ReportParamsDTO reportParams) {
            // Forwards with a null userState.
            this.GenerateReportAsync(loginContextId, reportType, reportParams, null);
        }

        /// <remarks/>
        public void GenerateReportAsync(string loginContextId, string reportType, ReportParamsDTO reportParams, object userState) {
            // Builds the GenerateReport completion delegate on first use and keeps it for the
            // client's lifetime.
            if ((this.GenerateReportOperationCompleted == null)) {
                this.GenerateReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateReportOperationCompleted);
            }
            // Queues the report request. The result surfaces through GenerateReportCompleted.
            this.InvokeAsync("GenerateReport", new object[] {
                        loginContextId,
                        reportType,
                        reportParams}, this.GenerateReportOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for GenerateReportAsync.
        /// </summary>
        private void OnGenerateReportOperationCompleted(object arg) {
            // The result and any error are dropped when no one listens.
            if ((this.GenerateReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw results for GenerateReportCompleted, keeping the caller's
                // userState so that parallel report requests can be matched to their replies.
                this.GenerateReportCompleted(this, new GenerateReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ReviewDefaultReason", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReviewDefaultReason(string loginContextId, string reasonCode, int reviewId) {
            // reviewId is boxed into the object array and written as an integer element.
            // reasonCode is sent as given, so a null string is serialized however the base
            // serializer treats a null string.
            object[] results = this.Invoke("ReviewDefaultReason", new object[] {
                        loginContextId,
                        reasonCode,
                        reviewId});
            // Returns the string reply from element 0, or null if that entry is null.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginReviewDefaultReason(string loginContextId, string reasonCode, int reviewId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start with the same three arguments in the same order as the blocking
            // call.
            return this.BeginInvoke("ReviewDefaultReason", new object[] {
                        loginContextId,
                        reasonCode,
                        reviewId}, callback, asyncState);
        }

        /// <remarks/>
        public string EndReviewDefaultReason(System.IAsyncResult asyncResult) {
            // Collects the reply of a BeginReviewDefaultReason call, blocking until it arrives.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void ReviewDefaultReasonAsync(string loginContextId, string reasonCode, int reviewId) {
            // Forwards with a null userState.
            this.ReviewDefaultReasonAsync(loginContextId, reasonCode, reviewId, null);
        }

        /// <remarks/>
        public void ReviewDefaultReasonAsync(string loginContextId, string reasonCode, int reviewId, object userState) {
            // Same once-per-instance delegate setup as the other operations.
            if ((this.ReviewDefaultReasonOperationCompleted == null)) {
                this.ReviewDefaultReasonOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReviewDefaultReasonOperationCompleted);
            }
            // Non-blocking request. The reply is delivered by ReviewDefaultReasonCompleted.
            this.InvokeAsync("ReviewDefaultReason", new object[] {
                        loginContextId,
                        reasonCode,
                        reviewId}, this.ReviewDefaultReasonOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for ReviewDefaultReasonAsync.
        /// </summary>
        private void OnReviewDefaultReasonOperationCompleted(object arg) {
            if ((this.ReviewDefaultReasonCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes results and status to ReviewDefaultReasonCompleted subscribers.
                this.ReviewDefaultReasonCompleted(this, new ReviewDefaultReasonCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/EncryptPassword", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EncryptPassword(string loginContextId, string password) {
            // The client applies no transformation of its own. password is placed into the request
            // body as the string it was given, and the returned string is handed back unchanged.
            object[] results = this.Invoke("EncryptPassword", new object[] {
                        loginContextId,
                        password});
            // Element 0 is the service's string reply.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginEncryptPassword(string loginContextId, string password, System.AsyncCallback callback, object asyncState) {
            // Captures both arguments for an asynchronous send and returns the handle needed by
            // EndEncryptPassword.
            return this.BeginInvoke("EncryptPassword", new object[] {
                        loginContextId,
                        password}, callback, asyncState);
        }

        /// <remarks/>
        public string EndEncryptPassword(System.IAsyncResult asyncResult) {
            // Waits for the EncryptPassword exchange and returns its string, or rethrows its
            // failure.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void EncryptPasswordAsync(string loginContextId, string password) {
            // Forwards with a null userState.
            this.EncryptPasswordAsync(loginContextId, password, null);
        }

        /// <remarks/>
        public void EncryptPasswordAsync(string loginContextId, string password, object userState) {
            // Creates the completion delegate for EncryptPasswordAsync once per client.
            if ((this.EncryptPasswordOperationCompleted == null)) {
                this.EncryptPasswordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEncryptPasswordOperationCompleted);
            }
            // Returns at once. The result is delivered through EncryptPasswordCompleted.
            this.InvokeAsync("EncryptPassword", new object[] {
                        loginContextId,
                        password}, this.EncryptPasswordOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for EncryptPasswordAsync.
        /// </summary>
        private void OnEncryptPasswordOperationCompleted(object arg) {
            if ((this.EncryptPasswordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises EncryptPasswordCompleted with the raw results and the call's status.
                this.EncryptPasswordCompleted(this, new EncryptPasswordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveSubject", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveSubject(string loginContextId, SubjectDTO dto) {
            // Sends the whole SubjectDTO as one nested element after loginContextId.
            object[] results = this.Invoke("SaveSubject", new object[] {
                        loginContextId,
                        dto});
            // (int) unboxes element 0, which must be a boxed Int32. A null entry throws
            // NullReferenceException and a boxed value of another type throws
            // InvalidCastException.
            return ((int)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginSaveSubject(string loginContextId, SubjectDTO dto, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of SaveSubject. dto is captured by reference and not copied.
            return this.BeginInvoke("SaveSubject", new object[] {
                        loginContextId,
                        dto}, callback, asyncState);
        }

        /// <remarks/>
        public int EndSaveSubject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the integer reply once the asynchronous exchange has completed, with the
            // same null and type rules as the blocking form.
            return ((int)(results[0]));
        }

        /// <remarks/>
        public void SaveSubjectAsync(string loginContextId, SubjectDTO dto) {
            // Forwards with a null userState.
            this.SaveSubjectAsync(loginContextId, dto, null);
        }

        /// <remarks/>
        public void SaveSubjectAsync(string loginContextId, SubjectDTO dto, object userState) {
            // Lazily creates the shared SaveSubject completion delegate.
            if ((this.SaveSubjectOperationCompleted == null)) {
                this.SaveSubjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveSubjectOperationCompleted);
            }
            // Queues the save. The integer result reaches SaveSubjectCompleted subscribers.
            this.InvokeAsync("SaveSubject", new object[] {
                        loginContextId,
                        dto}, this.SaveSubjectOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for SaveSubjectAsync.
        /// </summary>
        private void OnSaveSubjectOperationCompleted(object arg) {
            if ((this.SaveSubjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw results for SaveSubjectCompleted without unboxing them here.
                this.SaveSubjectCompleted(this, new SaveSubjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteSubject", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSubject(string loginContextId, int subjectId) {
            // The reply carries no value, so the result array is not read. Only an exception tells
            // the caller that the delete request failed.
            this.Invoke("DeleteSubject", new object[] {
                        loginContextId,
                        subjectId});
        }

        /// <remarks/>
        public System.IAsyncResult BeginDeleteSubject(string loginContextId, int subjectId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of DeleteSubject. The handle must still be passed to
            // EndDeleteSubject.
            return this.BeginInvoke("DeleteSubject", new object[] {
                        loginContextId,
                        subjectId}, callback, asyncState);
        }

        /// <remarks/>
        public void EndDeleteSubject(System.IAsyncResult asyncResult) {
            // EndInvoke is still needed even though the operation returns nothing. It waits for
            // the exchange and rethrows a failure that would otherwise go unobserved.
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void DeleteSubjectAsync(string loginContextId, int subjectId) {
            // Forwards with a null userState.
            this.DeleteSubjectAsync(loginContextId, subjectId, null);
        }

        /// <remarks/>
        public void DeleteSubjectAsync(string loginContextId, int subjectId, object userState) {
            // Creates the DeleteSubject completion delegate on first use.
            if ((this.DeleteSubjectOperationCompleted == null)) {
                this.DeleteSubjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSubjectOperationCompleted);
            }
            // Queues the delete. Completion is reported through DeleteSubjectCompleted.
            this.InvokeAsync("DeleteSubject", new object[] {
                        loginContextId,
                        subjectId}, this.DeleteSubjectOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for DeleteSubjectAsync.
        /// </summary>
        private void OnDeleteSubjectOperationCompleted(object arg) {
            if ((this.DeleteSubjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The plain AsyncCompletedEventArgs is used because there is no result to expose,
                // so invokeArgs.Results is ignored and only the error, cancellation and userState
                // values are passed on.
                this.DeleteSubjectCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveSubjectExtSource", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveSubjectExtSource(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail) {
            // Five arguments are sent in this exact order. subjectid and neverSendEmail are boxed
            // value types, and password travels as a plain string element alongside the nested
            // SubjectExtSourceDTO.
            object[] results = this.Invoke("SaveSubjectExtSource", new object[] {
                        loginContextId,
                        subjectid,
                        subjectExtSourceDTO,
                        password,
                        neverSendEmail});
            // Unboxes the integer reply, so a null or non-Int32 element 0 throws.
            return ((int)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginSaveSubjectExtSource(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start with the same five arguments. The order must stay aligned with
            // the blocking form and with the method signature.
            return this.BeginInvoke("SaveSubjectExtSource", new object[] {
                        loginContextId,
                        subjectid,
                        subjectExtSourceDTO,
                        password,
                        neverSendEmail}, callback, asyncState);
        }

        /// <remarks/>
        public int EndSaveSubjectExtSource(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same integer unboxing, applied after the asynchronous exchange finishes.
            return ((int)(results[0]));
        }

        /// <remarks/>
        public void SaveSubjectExtSourceAsync(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail) {
            // Forwards all five values with a null userState.
            this.SaveSubjectExtSourceAsync(loginContextId, subjectid, subjectExtSourceDTO, password, neverSendEmail, null);
        }

        /// <remarks/>
        public void SaveSubjectExtSourceAsync(string loginContextId, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail, object userState) {
            // Creates the SaveSubjectExtSource completion delegate once per client.
            if ((this.SaveSubjectExtSourceOperationCompleted == null)) {
                this.SaveSubjectExtSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveSubjectExtSourceOperationCompleted);
            }
            // Queues the request. The integer reply arrives through SaveSubjectExtSourceCompleted.
            this.InvokeAsync("SaveSubjectExtSource", new object[] {
                        loginContextId,
                        subjectid,
                        subjectExtSourceDTO,
                        password,
                        neverSendEmail}, this.SaveSubjectExtSourceOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for SaveSubjectExtSourceAsync.
        /// </summary>
        private void OnSaveSubjectExtSourceOperationCompleted(object arg) {
            if ((this.SaveSubjectExtSourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the raw results and status to SaveSubjectExtSourceCompleted subscribers.
                this.SaveSubjectExtSourceCompleted(this, new SaveSubjectExtSourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteSubjectExtSource", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSubjectExtSource(string loginContextId, int subjectExtSourceId) {
            // There is no return value, so only an exception reports a failed request, as with
            // DeleteSubject.
            this.Invoke("DeleteSubjectExtSource", new object[] {
                        loginContextId,
                        subjectExtSourceId});
        }

        /// <remarks/>
        public System.IAsyncResult BeginDeleteSubjectExtSource(string loginContextId, int subjectExtSourceId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start. The caller must pair it with EndDeleteSubjectExtSource.
            return this.BeginInvoke("DeleteSubjectExtSource", new object[] {
                        loginContextId,
                        subjectExtSourceId}, callback, asyncState);
        }

        /// <remarks/>
        public void EndDeleteSubjectExtSource(System.IAsyncResult asyncResult) {
            // Waits and surfaces any failure, even though there is no value to return.
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void DeleteSubjectExtSourceAsync(string loginContextId, int subjectExtSourceId) {
            // Forwards with a null userState.
            this.DeleteSubjectExtSourceAsync(loginContextId, subjectExtSourceId, null);
        }

        /// <remarks/>
        public void DeleteSubjectExtSourceAsync(string loginContextId, int subjectExtSourceId, object userState) {
            // Creates the completion delegate for DeleteSubjectExtSourceAsync on first use.
            if ((this.DeleteSubjectExtSourceOperationCompleted == null)) {
                this.DeleteSubjectExtSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSubjectExtSourceOperationCompleted);
            }
            // Queues the delete. Completion arrives through DeleteSubjectExtSourceCompleted.
            this.InvokeAsync("DeleteSubjectExtSource", new object[] {
                        loginContextId,
                        subjectExtSourceId}, this.DeleteSubjectExtSourceOperationCompleted, userState);
        }

        /// <summary>
        /// Completion target for DeleteSubjectExtSourceAsync.
        /// </summary>
        private void OnDeleteSubjectExtSourceOperationCompleted(object arg) {
            if ((this.DeleteSubjectExtSourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Uses plain AsyncCompletedEventArgs because there are no results to forward.
                this.DeleteSubjectExtSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsWorkgroupMonitor", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsWorkgroupMonitor(string loginContextId) {
            // Even a single argument must be wrapped in an object array, because Invoke accepts
            // its parameters only in that form.
            object[] results = this.Invoke("IsWorkgroupMonitor", new object[] {
                        loginContextId});
            // Unboxes a boolean reply. A null element 0 throws rather than defaulting to false.
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginIsWorkgroupMonitor(string loginContextId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start with just the login context.
            return this.BeginInvoke("IsWorkgroupMonitor", new object[] {
                        loginContextId}, callback, asyncState);
        }

        /// <remarks/>
        public bool EndIsWorkgroupMonitor(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the boolean once the asynchronous exchange completes.
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void IsWorkgroupMonitorAsync(string loginContextId) {
            // Forwards with a null userState.
            this.IsWorkgroupMonitorAsync(loginContextId, null);
        }

        /// <remarks/>
        public void IsWorkgroupMonitorAsync(string loginContextId, object userState) {
            // Creates the IsWorkgroupMonitor completion delegate once per client.
            if ((this.IsWorkgroupMonitorOperationCompleted == null)) {
                this.IsWorkgroupMonitorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsWorkgroupMonitorOperationCompleted);
            }
            // Queues the check. The answer arrives through IsWorkgroupMonitorCompleted.
            this.InvokeAsync("IsWorkgroupMonitor", new object[] {
                        loginContextId}, this.IsWorkgroupMonitorOperationCompleted, userState);
        }

        private void OnIsWorkgroupMonitorOperationCompleted(object arg) {
            if ((this.IsWorkgroupMonitorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw boolean result and status to subscribers.
                this.IsWorkgroupMonitorCompleted(this, new IsWorkgroupMonitorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsWorkgroupAdmin", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsWorkgroupAdmin(string loginContextId) {
            // Same one-argument pattern as IsWorkgroupMonitor, but it targets its own SOAP action
            // and request element.
            object[] results = this.Invoke("IsWorkgroupAdmin", new object[] {
                        loginContextId});
            // Unboxes the boolean answer, so a null entry throws.
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginIsWorkgroupAdmin(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsWorkgroupAdmin", new object[] {
                        loginContextId}, callback, asyncState);
        }

        /// <remarks/>
        public bool EndIsWorkgroupAdmin(System.IAsyncResult asyncResult) {
            // Returns the boolean from a completed BeginIsWorkgroupAdmin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void IsWorkgroupAdminAsync(string loginContextId) {
            this.IsWorkgroupAdminAsync(loginContextId, null);
        }

        /// <remarks/>
        public void IsWorkgroupAdminAsync(string loginContextId, object userState) {
            // Creates the IsWorkgroupAdmin completion delegate on first use.
            if ((this.IsWorkgroupAdminOperationCompleted == null)) {
                this.IsWorkgroupAdminOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsWorkgroupAdminOperationCompleted);
            }
            this.InvokeAsync("IsWorkgroupAdmin", new object[] {
                        loginContextId}, this.IsWorkgroupAdminOperationCompleted, userState);
        }

        private void OnIsWorkgroupAdminOperationCompleted(object arg) {
            if ((this.IsWorkgroupAdminCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises IsWorkgroupAdminCompleted with the raw results.
                this.IsWorkgroupAdminCompleted(this, new IsWorkgroupAdminCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsWorkgroupAdmin2", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsWorkgroupAdmin2(string loginContextId, int workgroupId) {
            // Differs from IsWorkgroupAdmin in the extra workgroupId argument. It uses a separate
            // SOAP action and request element, so the service receives it as a distinct operation,
            // not as an overload.
            object[] results = this.Invoke("IsWorkgroupAdmin2", new object[] {
                        loginContextId,
                        workgroupId});
            // Unboxes the boolean reply.
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginIsWorkgroupAdmin2(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsWorkgroupAdmin2", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }

        /// <remarks/>
        public bool EndIsWorkgroupAdmin2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Boolean result of a completed BeginIsWorkgroupAdmin2 call.
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void IsWorkgroupAdmin2Async(string loginContextId, int workgroupId) {
            this.IsWorkgroupAdmin2Async(loginContextId, workgroupId, null);
        }

        /// <remarks/>
        public void IsWorkgroupAdmin2Async(string loginContextId, int workgroupId, object userState) {
            // Uses its own delegate field, separate from IsWorkgroupAdmin's, so the completions of
            // the two checks never share a handler.
            if ((this.IsWorkgroupAdmin2OperationCompleted == null)) {
                this.IsWorkgroupAdmin2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsWorkgroupAdmin2OperationCompleted);
            }
            this.InvokeAsync("IsWorkgroupAdmin2", new object[] {
                        loginContextId,
                        workgroupId}, this.IsWorkgroupAdmin2OperationCompleted, userState);
        }

        private void OnIsWorkgroupAdmin2OperationCompleted(object arg) {
            if ((this.IsWorkgroupAdmin2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises IsWorkgroupAdmin2Completed with the raw results and status.
                this.IsWorkgroupAdmin2Completed(this, new IsWorkgroupAdmin2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsUserOwner", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsUserOwner(string loginContextId, int homeWorkgroupId) {
            // Sends the login context with homeWorkgroupId and expects a boolean reply.
            object[] results = this.Invoke("IsUserOwner", new object[] {
                        loginContextId,
                        homeWorkgroupId});
            // Unboxes the boolean, so a null element 0 throws NullReferenceException.
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginIsUserOwner(string loginContextId, int homeWorkgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsUserOwner", new object[] {
                        loginContextId,
                        homeWorkgroupId}, callback, asyncState);
        }

        /// <remarks/>
        public bool EndIsUserOwner(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Boolean result of a completed BeginIsUserOwner call.
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void IsUserOwnerAsync(string loginContextId, int homeWorkgroupId) {
            this.IsUserOwnerAsync(loginContextId, homeWorkgroupId, null);
        }

        /// <remarks/>
        public void IsUserOwnerAsync(string loginContextId, int homeWorkgroupId, object userState) {
            // Creates the IsUserOwner completion delegate once per client.
            if ((this.IsUserOwnerOperationCompleted == null)) {
                this.IsUserOwnerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsUserOwnerOperationCompleted);
            }
            this.InvokeAsync("IsUserOwner", new object[] {
                        loginContextId,
                        homeWorkgroupId}, this.IsUserOwnerOperationCompleted, userState);
        }

        private void OnIsUserOwnerOperationCompleted(object arg) {
            if ((this.IsUserOwnerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises IsUserOwnerCompleted with the raw results, error, cancellation flag and
                // caller token.
                this.IsUserOwnerCompleted(this, new IsUserOwnerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
