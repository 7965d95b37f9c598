namespace Selnomex.Tara.TaraWeb.TaraWS {
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// The SOAP action and both namespaces are compared by the service when it dispatches the
        /// request, so they must match its contract character for character. Wrapped literal style
        /// sends the parameters as child elements of a request element named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteEmailQueueEntry", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteEmailQueueEntry(string loginContextId, int queueEntryId) {
            // Invoke finds the operation by this string among the methods that carry a
            // SoapDocumentMethod attribute, so it must match the name of this method exactly. The
            // array is serialized position by position against that method's parameters, so its
            // order and count must follow the signature. Renaming the method or reordering the
            // array breaks the call, not the build.
            this.Invoke("DeleteEmailQueueEntry", new object[] {
                        loginContextId,
                        queueEntryId});
        }
        
        /// <summary>
        /// Unlike the Async form, the callback here runs on whatever thread finishes the request
        /// and is not marshalled back to the caller's context. The callback or the caller must
        /// still call EndDeleteEmailQueueEntry to observe the outcome.
        /// </summary>
        public System.IAsyncResult BeginDeleteEmailQueueEntry(string loginContextId, int queueEntryId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteEmailQueueEntry", new object[] {
                        loginContextId,
                        queueEntryId}, callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke rethrows whatever ended the call, whether a SOAP fault from the service or a
        /// transport error. Pass it the IAsyncResult that BeginDeleteEmailQueueEntry returned.
        /// </summary>
        public void EndDeleteEmailQueueEntry(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteEmailQueueEntryAsync(string loginContextId, int queueEntryId) {
            // Passes null as the user state, so a handler cannot tell overlapping calls apart by
            // their state.
            this.DeleteEmailQueueEntryAsync(loginContextId, queueEntryId, null);
        }
        
        public void DeleteEmailQueueEntryAsync(string loginContextId, int queueEntryId, object userState) {
            if ((this.DeleteEmailQueueEntryOperationCompleted == null)) {
                // The callback is built once and kept in a field, so repeated async calls reuse
                // one delegate rather than allocating a new one each time.
                this.DeleteEmailQueueEntryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteEmailQueueEntryOperationCompleted);
            }
            // InvokeAsync starts the request and returns at once. The completion callback is
            // posted back through the synchronization context that was current here, so on a UI
            // thread the Completed event is raised on that thread. A non-null userState tags this
            // call for CancelAsync and must not equal the state of another call still pending on
            // this proxy.
            this.InvokeAsync("DeleteEmailQueueEntry", new object[] {
                        loginContextId,
                        queueEntryId}, this.DeleteEmailQueueEntryOperationCompleted, userState);
        }
        
        private void OnDeleteEmailQueueEntryOperationCompleted(object arg) {
            // With no handler attached, the outcome is dropped, and that includes any error the
            // call raised. A caller that uses the Async form without subscribing never learns that
            // the delete failed.
            if ((this.DeleteEmailQueueEntryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteEmailQueueEntryCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveEmailQueueEntry", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveEmailQueueEntry(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto) {
            // Synchronous Invoke blocks the calling thread until the response arrives or the
            // request times out. Faults surface as exceptions.
            object[] results = this.Invoke("SaveEmailQueueEntry", new object[] {
                        loginContextId,
                        emailQueueEntryDto});
            // results holds the deserialized return values in order, and index 0 is the single
            // return value. The unboxing cast requires exactly an int; any other type throws
            // InvalidCastException.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginSaveEmailQueueEntry(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveEmailQueueEntry", new object[] {
                        loginContextId,
                        emailQueueEntryDto}, callback, asyncState);
        }
        
        public int EndSaveEmailQueueEntry(System.IAsyncResult asyncResult) {
            // Index 0 of the EndInvoke results is the return value, as in the synchronous form.
            // EndInvoke throws first if the call failed.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void SaveEmailQueueEntryAsync(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto) {
            // Passes null as the user state. Overlapping saves are indistinguishable in the
            // completion handler.
            this.SaveEmailQueueEntryAsync(loginContextId, emailQueueEntryDto, null);
        }
        
        public void SaveEmailQueueEntryAsync(string loginContextId, EmailQueueEntryDTO emailQueueEntryDto, object userState) {
            // Same lazy, one-time creation of the completion callback as the other operations.
            if ((this.SaveEmailQueueEntryOperationCompleted == null)) {
                this.SaveEmailQueueEntryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveEmailQueueEntryOperationCompleted);
            }
            this.InvokeAsync("SaveEmailQueueEntry", new object[] {
                        loginContextId,
                        emailQueueEntryDto}, this.SaveEmailQueueEntryOperationCompleted, userState);
        }
        
        private void OnSaveEmailQueueEntryOperationCompleted(object arg) {
            // Without a subscriber, both the returned int and any error are discarded.
            if ((this.SaveEmailQueueEntryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed event args receive invokeArgs.Results, so the handler can read the
                // returned int. The void operations pass only error, cancellation and state.
                this.SaveEmailQueueEntryCompleted(this, new SaveEmailQueueEntryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SendParagraphEmail", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendParagraphEmail(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock) {
            // paragraphId is a string while the other identifiers are ints. Keep that type, or the
            // wire element changes.
            this.Invoke("SendParagraphEmail", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        paragraphId,
                        subjectIds,
                        subjectLine,
                        textblock});
        }
        
        public System.IAsyncResult BeginSendParagraphEmail(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendParagraphEmail", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        paragraphId,
                        subjectIds,
                        subjectLine,
                        textblock}, callback, asyncState);
        }
        
        public void EndSendParagraphEmail(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SendParagraphEmailAsync(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock) {
            // Forwards with a null user state. The argument order must match the full overload.
            this.SendParagraphEmailAsync(loginContextId, reviewId, documentId, paragraphId, subjectIds, subjectLine, textblock, null);
        }
        
        public void SendParagraphEmailAsync(string loginContextId, int reviewId, int documentId, string paragraphId, int[] subjectIds, string subjectLine, string textblock, object userState) {
            if ((this.SendParagraphEmailOperationCompleted == null)) {
                this.SendParagraphEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendParagraphEmailOperationCompleted);
            }
            this.InvokeAsync("SendParagraphEmail", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        paragraphId,
                        subjectIds,
                        subjectLine,
                        textblock}, this.SendParagraphEmailOperationCompleted, userState);
        }
        
        private void OnSendParagraphEmailOperationCompleted(object arg) {
            if ((this.SendParagraphEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendParagraphEmailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SendReviewEmail", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendReviewEmail(string loginContextId, int reviewId, int[] subjectIds, string subjectLine, string textblock) {
            // The review-level counterpart of SendParagraphEmail. It takes no document or
            // paragraph, and its arguments keep the same relative order.
            this.Invoke("SendReviewEmail", new object[] {
                        loginContextId,
                        reviewId,
                        subjectIds,
                        subjectLine,
                        textblock});
        }
        
        public System.IAsyncResult BeginSendReviewEmail(string loginContextId, int reviewId, int[] subjectIds, string subjectLine, string textblock, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendReviewEmail", new object[] {
                        loginContextId,
                        reviewId,
                        subjectIds,
                        subjectLine,
                        textblock}, callback, asyncState);
        }
        
        public void EndSendReviewEmail(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SendReviewEmailAsync(string loginContextId, int reviewId, int[] subjectIds, string subjectLine, string textblock) {
            this.SendReviewEmailAsync(loginContextId, reviewId, subjectIds, subjectLine, textblock, null);
        }
        
        public void SendReviewEmailAsync(string loginContextId, int reviewId, int[] subjectIds, string subjectLine, string textblock, object userState) {
            if ((this.SendReviewEmailOperationCompleted == null)) {
                this.SendReviewEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendReviewEmailOperationCompleted);
            }
            this.InvokeAsync("SendReviewEmail", new object[] {
                        loginContextId,
                        reviewId,
                        subjectIds,
                        subjectLine,
                        textblock}, this.SendReviewEmailOperationCompleted, userState);
        }
        
        private void OnSendReviewEmailOperationCompleted(object arg) {
            if ((this.SendReviewEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendReviewEmailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListSettings", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsDTO[] ListSettings(string loginContextId, SettingsDTO param, int minExpected, int maxExpected) {
            // Neither bound is checked on the client, nor is their order. Both go to the service
            // as given, along with the filter object param.
            object[] results = this.Invoke("ListSettings", new object[] {
                        loginContextId,
                        param,
                        minExpected,
                        maxExpected});
            // The cast keeps the array as it was deserialized. Nothing here substitutes an empty
            // array for a null one.
            return ((SettingsDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginListSettings(string loginContextId, SettingsDTO param, int minExpected, int maxExpected, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListSettings", new object[] {
                        loginContextId,
                        param,
                        minExpected,
                        maxExpected}, callback, asyncState);
        }
        
        /// <summary>
        /// Index 0 is the array that was returned. EndInvoke rethrows if the call failed.
        /// </summary>
        public SettingsDTO[] EndListSettings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SettingsDTO[])(results[0]));
        }
        
        public void ListSettingsAsync(string loginContextId, SettingsDTO param, int minExpected, int maxExpected) {
            this.ListSettingsAsync(loginContextId, param, minExpected, maxExpected, null);
        }
        
        public void ListSettingsAsync(string loginContextId, SettingsDTO param, int minExpected, int maxExpected, object userState) {
            if ((this.ListSettingsOperationCompleted == null)) {
                this.ListSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListSettingsOperationCompleted);
            }
            this.InvokeAsync("ListSettings", new object[] {
                        loginContextId,
                        param,
                        minExpected,
                        maxExpected}, this.ListSettingsOperationCompleted, userState);
        }
        
        private void OnListSettingsOperationCompleted(object arg) {
            if ((this.ListSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args take Results, so a handler can read the returned array.
                this.ListSettingsCompleted(this, new ListSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetSettings", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsDTO GetSettings(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone) {
            // The string refObjectType is sent exactly as the caller gives it. Whether
            // returnNewIfNone changes a missing setting into a new one is decided by the service,
            // since the client only forwards the flag.
            object[] results = this.Invoke("GetSettings", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName,
                        returnNewIfNone});
            // A reference cast passes a null through unchanged. If the response carries no value,
            // the caller gets null here rather than an exception.
            return ((SettingsDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSettings(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSettings", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName,
                        returnNewIfNone}, callback, asyncState);
        }
        
        public SettingsDTO EndGetSettings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SettingsDTO)(results[0]));
        }
        
        public void GetSettingsAsync(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone) {
            this.GetSettingsAsync(loginContextId, refObjectType, refObjectId, entryName, returnNewIfNone, null);
        }
        
        public void GetSettingsAsync(string loginContextId, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone, object userState) {
            if ((this.GetSettingsOperationCompleted == null)) {
                this.GetSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSettingsOperationCompleted);
            }
            this.InvokeAsync("GetSettings", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName,
                        returnNewIfNone}, this.GetSettingsOperationCompleted, userState);
        }
        
        private void OnGetSettingsOperationCompleted(object arg) {
            if ((this.GetSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the returned SettingsDTO, which may be null.
                this.GetSettingsCompleted(this, new GetSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetConfiguration", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConfigDTO GetConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName) {
            // ObjectType goes on the wire as the XML name of its member, such as REVIEW. Renaming
            // an ObjectType member therefore changes what the service receives. GetSettings and
            // FindSetting take the type as a plain string instead, and that string is sent as
            // given, with no check against these names.
            object[] results = this.Invoke("GetConfiguration", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName});
            return ((ConfigDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetConfiguration", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName}, callback, asyncState);
        }
        
        /// <summary>
        /// Index 0 is the returned ConfigDTO. Failures rethrow here.
        /// </summary>
        public ConfigDTO EndGetConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ConfigDTO)(results[0]));
        }
        
        public void GetConfigurationAsync(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName) {
            this.GetConfigurationAsync(loginContextId, refObjectType, refObjectId, entryName, null);
        }
        
        public void GetConfigurationAsync(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName, object userState) {
            if ((this.GetConfigurationOperationCompleted == null)) {
                this.GetConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConfigurationOperationCompleted);
            }
            this.InvokeAsync("GetConfiguration", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName}, this.GetConfigurationOperationCompleted, userState);
        }
        
        private void OnGetConfigurationOperationCompleted(object arg) {
            if ((this.GetConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the returned ConfigDTO.
                this.GetConfigurationCompleted(this, new GetConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsPermittedByConfiguration", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsPermittedByConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName) {
            // Sent with ObjectType, as in GetConfiguration, so the object type travels as an enum
            // member name.
            object[] results = this.Invoke("IsPermittedByConfiguration", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName});
            // The bool is unboxed directly. The only answer is true or false, and any failure
            // surfaces as an exception from Invoke rather than as false.
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsPermittedByConfiguration(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsPermittedByConfiguration", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName}, callback, asyncState);
        }
        
        /// <summary>
        /// Index 0 is the boxed bool, unboxed as in the synchronous form.
        /// </summary>
        public bool EndIsPermittedByConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsPermittedByConfigurationAsync(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName) {
            this.IsPermittedByConfigurationAsync(loginContextId, refObjectType, refObjectId, entryName, null);
        }
        
        public void IsPermittedByConfigurationAsync(string loginContextId, ObjectType refObjectType, int refObjectId, string entryName, object userState) {
            if ((this.IsPermittedByConfigurationOperationCompleted == null)) {
                this.IsPermittedByConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsPermittedByConfigurationOperationCompleted);
            }
            this.InvokeAsync("IsPermittedByConfiguration", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName}, this.IsPermittedByConfigurationOperationCompleted, userState);
        }
        
        private void OnIsPermittedByConfigurationOperationCompleted(object arg) {
            if ((this.IsPermittedByConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the returned bool.
                this.IsPermittedByConfigurationCompleted(this, new IsPermittedByConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/FindSetting", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsDTO FindSetting(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone) {
            // stringParam1 sits between entryName and returnNewIfNone, and the array must keep
            // that position.
            object[] results = this.Invoke("FindSetting", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName,
                        stringParam1,
                        returnNewIfNone});
            return ((SettingsDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginFindSetting(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FindSetting", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName,
                        stringParam1,
                        returnNewIfNone}, callback, asyncState);
        }
        
        /// <summary>
        /// Index 0 is the returned SettingsDTO, and the cast lets null through.
        /// </summary>
        public SettingsDTO EndFindSetting(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SettingsDTO)(results[0]));
        }
        
        public void FindSettingAsync(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone) {
            this.FindSettingAsync(loginContextId, refObjectType, refObjectId, entryName, stringParam1, returnNewIfNone, null);
        }
        
        public void FindSettingAsync(string loginContextId, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone, object userState) {
            if ((this.FindSettingOperationCompleted == null)) {
                this.FindSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindSettingOperationCompleted);
            }
            this.InvokeAsync("FindSetting", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName,
                        stringParam1,
                        returnNewIfNone}, this.FindSettingOperationCompleted, userState);
        }
        
        private void OnFindSettingOperationCompleted(object arg) {
            if ((this.FindSettingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the returned SettingsDTO.
                this.FindSettingCompleted(this, new FindSettingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveSettings", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveSettings(string loginContextId, SettingsDTO dto) {
            // Saves a single object. For a batch, or to replace existing entries, use
            // SaveSettings1.
            this.Invoke("SaveSettings", new object[] {
                        loginContextId,
                        dto});
        }
        
        public System.IAsyncResult BeginSaveSettings(string loginContextId, SettingsDTO dto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveSettings", new object[] {
                        loginContextId,
                        dto}, callback, asyncState);
        }
        
        public void EndSaveSettings(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SaveSettingsAsync(string loginContextId, SettingsDTO dto) {
            this.SaveSettingsAsync(loginContextId, dto, null);
        }
        
        public void SaveSettingsAsync(string loginContextId, SettingsDTO dto, object userState) {
            if ((this.SaveSettingsOperationCompleted == null)) {
                this.SaveSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveSettingsOperationCompleted);
            }
            this.InvokeAsync("SaveSettings", new object[] {
                        loginContextId,
                        dto}, this.SaveSettingsOperationCompleted, userState);
        }
        
        private void OnSaveSettingsOperationCompleted(object arg) {
            if ((this.SaveSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // SaveSettings returns nothing, so only error, cancellation and state reach the
                // handler.
                this.SaveSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The suffix makes this a SOAP operation separate from SaveSettings. The action URI, the
        /// Invoke string and the method name all carry the suffix and must stay in step with one
        /// another.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveSettings1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveSettings1(string loginContextId, SettingsDTO[] dtos, bool replaceAll) {
            // replaceAll is passed through unchanged, and the client never inspects the array. Any
            // effect of an empty or null array on existing settings comes from the service alone.
            this.Invoke("SaveSettings1", new object[] {
                        loginContextId,
                        dtos,
                        replaceAll});
        }
        
        public System.IAsyncResult BeginSaveSettings1(string loginContextId, SettingsDTO[] dtos, bool replaceAll, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveSettings1", new object[] {
                        loginContextId,
                        dtos,
                        replaceAll}, callback, asyncState);
        }
        
        public void EndSaveSettings1(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SaveSettings1Async(string loginContextId, SettingsDTO[] dtos, bool replaceAll) {
            this.SaveSettings1Async(loginContextId, dtos, replaceAll, null);
        }
        
        public void SaveSettings1Async(string loginContextId, SettingsDTO[] dtos, bool replaceAll, object userState) {
            if ((this.SaveSettings1OperationCompleted == null)) {
                this.SaveSettings1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveSettings1OperationCompleted);
            }
            this.InvokeAsync("SaveSettings1", new object[] {
                        loginContextId,
                        dtos,
                        replaceAll}, this.SaveSettings1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Without a subscriber, a failed batch save goes unnoticed.
        /// </summary>
        private void OnSaveSettings1OperationCompleted(object arg) {
            if ((this.SaveSettings1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveSettings1Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteSettings", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSettings(string loginContextId, int objectid) {
            // Deletes by a single numeric id. DeleteSettings1 deletes by type, id and entry name
            // instead.
            this.Invoke("DeleteSettings", new object[] {
                        loginContextId,
                        objectid});
        }
        
        public System.IAsyncResult BeginDeleteSettings(string loginContextId, int objectid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSettings", new object[] {
                        loginContextId,
                        objectid}, callback, asyncState);
        }
        
        public void EndDeleteSettings(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteSettingsAsync(string loginContextId, int objectid) {
            this.DeleteSettingsAsync(loginContextId, objectid, null);
        }
        
        public void DeleteSettingsAsync(string loginContextId, int objectid, object userState) {
            if ((this.DeleteSettingsOperationCompleted == null)) {
                this.DeleteSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSettingsOperationCompleted);
            }
            this.InvokeAsync("DeleteSettings", new object[] {
                        loginContextId,
                        objectid}, this.DeleteSettingsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Without a subscriber, a failed delete goes unnoticed.
        /// </summary>
        private void OnDeleteSettingsOperationCompleted(object arg) {
            if ((this.DeleteSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The suffix keeps this a SOAP operation separate from DeleteSettings, which deletes by
        /// id. Here the row is picked by type, id and entry name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/DeleteSettings1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSettings1(string loginContextId, string refObjectType, int refObjectId, string entryName) {
            // refObjectType is a raw string, as in GetSettings, and is not checked against
            // ObjectType.
            this.Invoke("DeleteSettings1", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName});
        }
        
        public System.IAsyncResult BeginDeleteSettings1(string loginContextId, string refObjectType, int refObjectId, string entryName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSettings1", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName}, callback, asyncState);
        }
        
        public void EndDeleteSettings1(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteSettings1Async(string loginContextId, string refObjectType, int refObjectId, string entryName) {
            this.DeleteSettings1Async(loginContextId, refObjectType, refObjectId, entryName, null);
        }
        
        public void DeleteSettings1Async(string loginContextId, string refObjectType, int refObjectId, string entryName, object userState) {
            if ((this.DeleteSettings1OperationCompleted == null)) {
                this.DeleteSettings1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSettings1OperationCompleted);
            }
            this.InvokeAsync("DeleteSettings1", new object[] {
                        loginContextId,
                        refObjectType,
                        refObjectId,
                        entryName}, this.DeleteSettings1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Without a subscriber, a failed delete goes unnoticed.
        /// </summary>
        private void OnDeleteSettings1OperationCompleted(object arg) {
            if ((this.DeleteSettings1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSettings1Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetOfflineSettings", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsDTO GetOfflineSettings(string loginContextId, int reviewId) {
            // The whole request is keyed by the review id alone.
            object[] results = this.Invoke("GetOfflineSettings", new object[] {
                        loginContextId,
                        reviewId});
            return ((SettingsDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetOfflineSettings(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOfflineSettings", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Index 0 is the returned SettingsDTO, and the cast lets null through.
        /// </summary>
        public SettingsDTO EndGetOfflineSettings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SettingsDTO)(results[0]));
        }
        
        public void GetOfflineSettingsAsync(string loginContextId, int reviewId) {
            this.GetOfflineSettingsAsync(loginContextId, reviewId, null);
        }
        
        public void GetOfflineSettingsAsync(string loginContextId, int reviewId, object userState) {
            if ((this.GetOfflineSettingsOperationCompleted == null)) {
                this.GetOfflineSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOfflineSettingsOperationCompleted);
            }
            this.InvokeAsync("GetOfflineSettings", new object[] {
                        loginContextId,
                        reviewId}, this.GetOfflineSettingsOperationCompleted, userState);
        }
        
        private void OnGetOfflineSettingsOperationCompleted(object arg) {
            if ((this.GetOfflineSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the returned SettingsDTO.
                this.GetOfflineSettingsCompleted(this, new GetOfflineSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
