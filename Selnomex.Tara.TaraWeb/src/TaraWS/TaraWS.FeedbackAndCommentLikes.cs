namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Completion handler passed to InvokeAsync as a SendOrPostCallback; the base class calls
        /// it when a call finishes and passes the InvokeCompletedEventArgs as a plain object. With
        /// no subscriber on the event, the result and any error are dropped without notice.
        /// </summary>
        private void OnTransformMarkUpTextOperationCompleted(object arg) {
            if ((this.TransformMarkUpTextCompleted != null)) {
                // The cast holds because the base class passes InvokeCompletedEventArgs to
                // callbacks registered through InvokeAsync; any other object here would throw
                // InvalidCastException.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed on unchanged, so a caller
                // that starts several calls can tell them apart only by the userState it gave to
                // the Async overload.
                this.TransformMarkUpTextCompleted(this, new TransformMarkUpTextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/TransformMarkUpText2", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TransformMarkUpText2(string loginContextId, System.Xml.XmlNode xmlDiff, bool showMerged) {
            // Invoke uses the name string to find this client method and its SOAP attribute, so
            // the string must match the method name exactly. The array must list the arguments in
            // the method's parameter order, because they are written by position into the wrapped
            // request element. Invoke blocks until the reply arrives and throws on a SOAP fault or
            // a transport error.
            object[] results = this.Invoke("TransformMarkUpText2", new object[] {
                    loginContextId,
                    xmlDiff,
                    showMerged});
            // Element zero of the result array holds the return value. A string cast on an object
            // yields null instead of throwing when the reply carries no value.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransformMarkUpText2(string loginContextId, System.Xml.XmlNode xmlDiff, bool showMerged, System.AsyncCallback callback, object asyncState) {
            // Sends the same request without blocking and returns at once. The callback runs when
            // the call completes, and asyncState is available through the returned IAsyncResult.
            // The argument order must match the blocking method, because both map to the same
            // operation.
            return this.BeginInvoke("TransformMarkUpText2", new object[] {
                        loginContextId,
                        xmlDiff,
                        showMerged}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndTransformMarkUpText2(System.IAsyncResult asyncResult) {
            // EndInvoke must be given the IAsyncResult returned by the matching Begin call. It
            // waits if the call has not finished and rethrows any error raised during the call, so
            // failures surface here rather than in Begin.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void TransformMarkUpText2Async(string loginContextId, System.Xml.XmlNode xmlDiff, bool showMerged) {
            // Passes a null userState. With a null state, the completion event offers no way to
            // tell concurrent calls apart.
            this.TransformMarkUpText2Async(loginContextId, xmlDiff, showMerged, null);
        }
        
        /// <remarks/>
        public void TransformMarkUpText2Async(string loginContextId, System.Xml.XmlNode xmlDiff, bool showMerged, object userState) {
            // The callback delegate is built the first time it is needed and stored in a field, so
            // later calls on this proxy reuse the same delegate instead of creating a new one each
            // time.
            if ((this.TransformMarkUpText2OperationCompleted == null)) {
                this.TransformMarkUpText2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransformMarkUpText2OperationCompleted);
            }
            // InvokeAsync returns at once and does not throw for failures of the remote call.
            // Those arrive in the Error value given to the completion callback, which the base
            // class posts to the synchronization context captured when the call started.
            this.InvokeAsync("TransformMarkUpText2", new object[] {
                        loginContextId,
                        xmlDiff,
                        showMerged}, this.TransformMarkUpText2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises TransformMarkUpText2Completed with an args type specific to this operation, so
        /// subscribers read a string result.
        /// </summary>
        private void OnTransformMarkUpText2OperationCompleted(object arg) {
            if ((this.TransformMarkUpText2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TransformMarkUpText2Completed(this, new TransformMarkUpText2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/TransformMarkUpText3", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TransformMarkUpText3(string loginContextId, System.Xml.XmlNode xmlDiff, System.Xml.XmlNode colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage, bool isClassicMode) {
            // Eight values go into the request in this exact order. Because the array is typed
            // object, swapping isRecon and showMerged would still compile, yet each bool would be
            // sent under the other's element.
            object[] results = this.Invoke("TransformMarkUpText3", new object[] {
                    loginContextId,
                    xmlDiff,
                    colorMap,
                    paragraphColor,
                    isRecon,
                    showMerged,
                    displayImage,
                    isClassicMode});
            // The reply is a single string taken from element zero, as with TransformMarkUpText2.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransformMarkUpText3(string loginContextId, System.Xml.XmlNode xmlDiff, System.Xml.XmlNode colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage, bool isClassicMode, System.AsyncCallback callback, object asyncState) {
            // The callback and asyncState stay outside the request array; the base class keeps
            // them, and only the eight values are sent to the server.
            return this.BeginInvoke("TransformMarkUpText3", new object[] {
                        loginContextId,
                        xmlDiff,
                        colorMap,
                        paragraphColor,
                        isRecon,
                        showMerged,
                        displayImage,
                        isClassicMode}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndTransformMarkUpText3(System.IAsyncResult asyncResult) {
            // Waits for the call started by BeginTransformMarkUpText3, then returns its string or
            // rethrows its error.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void TransformMarkUpText3Async(string loginContextId, System.Xml.XmlNode xmlDiff, System.Xml.XmlNode colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage, bool isClassicMode) {
            // Forwards all eight values unchanged and adds a null user state.
            this.TransformMarkUpText3Async(loginContextId, xmlDiff, colorMap, paragraphColor, isRecon, showMerged, displayImage, isClassicMode, null);
        }
        
        /// <remarks/>
        public void TransformMarkUpText3Async(string loginContextId, System.Xml.XmlNode xmlDiff, System.Xml.XmlNode colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage, bool isClassicMode, object userState) {
            // The field is null only until the first Async call for this operation on this proxy
            // instance.
            if ((this.TransformMarkUpText3OperationCompleted == null)) {
                this.TransformMarkUpText3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransformMarkUpText3OperationCompleted);
            }
            // The completion delegate and userState travel beside the request array; only the
            // array's eight values reach the server.
            this.InvokeAsync("TransformMarkUpText3", new object[] {
                        loginContextId,
                        xmlDiff,
                        colorMap,
                        paragraphColor,
                        isRecon,
                        showMerged,
                        displayImage,
                        isClassicMode}, this.TransformMarkUpText3OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for TransformMarkUpText3Async; it does nothing unless the matching
        /// event has a subscriber.
        /// </summary>
        private void OnTransformMarkUpText3OperationCompleted(object arg) {
            if ((this.TransformMarkUpText3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the base class outcome in TransformMarkUpText3CompletedEventArgs, so
                // subscribers get the string result through a type made for this operation.
                this.TransformMarkUpText3Completed(this, new TransformMarkUpText3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetFeedbackType", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FeedbackTypeDTO GetFeedbackType(string loginContextId, int documentId, string paragraphId) {
            // Three values are sent, with documentId boxed as an int into the object array. The
            // reply is one FeedbackTypeDTO.
            object[] results = this.Invoke("GetFeedbackType", new object[] {
                    loginContextId,
                    documentId,
                    paragraphId});
            // This is a reference-type cast, so a null element gives a null DTO, while an element
            // of any other type throws InvalidCastException.
            return ((FeedbackTypeDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFeedbackType(string loginContextId, int documentId, string paragraphId, System.AsyncCallback callback, object asyncState) {
            // Same three values and order as GetFeedbackType; callback and asyncState are not part
            // of the request.
            return this.BeginInvoke("GetFeedbackType", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public FeedbackTypeDTO EndGetFeedbackType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The cast matches the blocking method, so both calling styles give the same DTO for
            // the same reply.
            return ((FeedbackTypeDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetFeedbackTypeAsync(string loginContextId, int documentId, string paragraphId) {
            // Forwards to the full overload with a null user state.
            this.GetFeedbackTypeAsync(loginContextId, documentId, paragraphId, null);
        }
        
        /// <remarks/>
        public void GetFeedbackTypeAsync(string loginContextId, int documentId, string paragraphId, object userState) {
            // Builds and caches the completion delegate on first use, as for the other operations.
            if ((this.GetFeedbackTypeOperationCompleted == null)) {
                this.GetFeedbackTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFeedbackTypeOperationCompleted);
            }
            this.InvokeAsync("GetFeedbackType", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, this.GetFeedbackTypeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetFeedbackTypeAsync; nothing happens unless
        /// GetFeedbackTypeCompleted has a subscriber.
        /// </summary>
        private void OnGetFeedbackTypeOperationCompleted(object arg) {
            if ((this.GetFeedbackTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFeedbackTypeCompleted(this, new GetFeedbackTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetFeedbackOptionList", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FeedbackOptionDTO[] GetFeedbackOptionList(string loginContextId, int documentId, string paragraphId) {
            // Sends the same three values as GetFeedbackType; only the result type differs.
            object[] results = this.Invoke("GetFeedbackOptionList", new object[] {
                    loginContextId,
                    documentId,
                    paragraphId});
            // The cast is to the array type FeedbackOptionDTO[]. A null element passes through as
            // null, so code that loops over or indexes the result must allow for both null and an
            // empty array.
            return ((FeedbackOptionDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFeedbackOptionList(string loginContextId, int documentId, string paragraphId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFeedbackOptionList", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public FeedbackOptionDTO[] EndGetFeedbackOptionList(System.IAsyncResult asyncResult) {
            // Returns the same array type as the blocking call once the call started by the Begin
            // method is done.
            object[] results = this.EndInvoke(asyncResult);
            return ((FeedbackOptionDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetFeedbackOptionListAsync(string loginContextId, int documentId, string paragraphId) {
            this.GetFeedbackOptionListAsync(loginContextId, documentId, paragraphId, null);
        }
        
        /// <remarks/>
        public void GetFeedbackOptionListAsync(string loginContextId, int documentId, string paragraphId, object userState) {
            // Creates the completion delegate only once per proxy instance.
            if ((this.GetFeedbackOptionListOperationCompleted == null)) {
                this.GetFeedbackOptionListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFeedbackOptionListOperationCompleted);
            }
            this.InvokeAsync("GetFeedbackOptionList", new object[] {
                        loginContextId,
                        documentId,
                        paragraphId}, this.GetFeedbackOptionListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetFeedbackOptionListAsync; a cancelled or failed call is still
        /// forwarded, with Cancelled or Error set.
        /// </summary>
        private void OnGetFeedbackOptionListOperationCompleted(object arg) {
            if ((this.GetFeedbackOptionListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFeedbackOptionListCompleted(this, new GetFeedbackOptionListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetFeedbackResultList", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentDTO[] GetFeedbackResultList(string loginContextId, int reviewId, int documentId, string paragraphId) {
            // Four values are sent, reviewId before documentId before paragraphId. Both ids are
            // int, so passing them in reverse compiles: reviewId 7 with documentId 42 would reach
            // the server as review 42 of document 7.
            object[] results = this.Invoke("GetFeedbackResultList", new object[] {
                    loginContextId,
                    reviewId,
                    documentId,
                    paragraphId});
            // The reply is a CommentDTO array; a null element gives a null array rather than an
            // empty one.
            return ((CommentDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFeedbackResultList(string loginContextId, int reviewId, int documentId, string paragraphId, System.AsyncCallback callback, object asyncState) {
            // Keeps the same four-value order as the blocking call, so both styles send identical
            // requests.
            return this.BeginInvoke("GetFeedbackResultList", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        paragraphId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentDTO[] EndGetFeedbackResultList(System.IAsyncResult asyncResult) {
            // Blocks until the matching Begin call completes, then rethrows its error or returns
            // the comment array.
            object[] results = this.EndInvoke(asyncResult);
            return ((CommentDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void GetFeedbackResultListAsync(string loginContextId, int reviewId, int documentId, string paragraphId) {
            // Forwards all four values and a null user state.
            this.GetFeedbackResultListAsync(loginContextId, reviewId, documentId, paragraphId, null);
        }
        
        /// <remarks/>
        public void GetFeedbackResultListAsync(string loginContextId, int reviewId, int documentId, string paragraphId, object userState) {
            // Creates the delegate once per proxy instance and reuses it afterwards.
            if ((this.GetFeedbackResultListOperationCompleted == null)) {
                this.GetFeedbackResultListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFeedbackResultListOperationCompleted);
            }
            // The request array holds four values; the cached delegate and the userState are
            // handled by the base class.
            this.InvokeAsync("GetFeedbackResultList", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        paragraphId}, this.GetFeedbackResultListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetFeedbackResultListAsync; without a subscriber the comment
        /// array is discarded.
        /// </summary>
        private void OnGetFeedbackResultListOperationCompleted(object arg) {
            if ((this.GetFeedbackResultListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFeedbackResultListCompleted(this, new GetFeedbackResultListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SaveCommentLike", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveCommentLike(string loginContextId, CommentLikeDTO commentLikeDto) {
            // The like DTO is sent as one nested element inside the wrapped request, next to the
            // login context id.
            object[] results = this.Invoke("SaveCommentLike", new object[] {
                    loginContextId,
                    commentLikeDto});
            // The reply is unboxed to int, which needs element zero to hold a boxed int; null or
            // any other type throws here.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveCommentLike(string loginContextId, CommentLikeDTO commentLikeDto, System.AsyncCallback callback, object asyncState) {
            // Same two values as SaveCommentLike; the server receives no part of callback or
            // asyncState.
            return this.BeginInvoke("SaveCommentLike", new object[] {
                        loginContextId,
                        commentLikeDto}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSaveCommentLike(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the int result under the same rule as the blocking call.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SaveCommentLikeAsync(string loginContextId, CommentLikeDTO commentLikeDto) {
            // Forwards to the full overload with a null user state.
            this.SaveCommentLikeAsync(loginContextId, commentLikeDto, null);
        }
        
        /// <remarks/>
        public void SaveCommentLikeAsync(string loginContextId, CommentLikeDTO commentLikeDto, object userState) {
            // The first call builds the delegate, and later calls reuse it.
            if ((this.SaveCommentLikeOperationCompleted == null)) {
                this.SaveCommentLikeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveCommentLikeOperationCompleted);
            }
            this.InvokeAsync("SaveCommentLike", new object[] {
                        loginContextId,
                        commentLikeDto}, this.SaveCommentLikeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for SaveCommentLikeAsync; the int result reaches subscribers through
        /// SaveCommentLikeCompletedEventArgs.
        /// </summary>
        private void OnSaveCommentLikeOperationCompleted(object arg) {
            if ((this.SaveCommentLikeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveCommentLikeCompleted(this, new SaveCommentLikeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetCommentLike", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentLikeDTO GetCommentLike(string loginContextId, int commentLikeId) {
            // Sends the login context and one int id; the reply is a single CommentLikeDTO.
            object[] results = this.Invoke("GetCommentLike", new object[] {
                    loginContextId,
                    commentLikeId});
            // A null element passes through as a null DTO.
            return ((CommentLikeDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCommentLike(string loginContextId, int commentLikeId, System.AsyncCallback callback, object asyncState) {
            // Begin form of GetCommentLike, with the same two request values.
            return this.BeginInvoke("GetCommentLike", new object[] {
                        loginContextId,
                        commentLikeId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentLikeDTO EndGetCommentLike(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same cast as the blocking call, so null passes through here as well.
            return ((CommentLikeDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetCommentLikeAsync(string loginContextId, int commentLikeId) {
            // Forwards with a null user state.
            this.GetCommentLikeAsync(loginContextId, commentLikeId, null);
        }
        
        /// <remarks/>
        public void GetCommentLikeAsync(string loginContextId, int commentLikeId, object userState) {
            if ((this.GetCommentLikeOperationCompleted == null)) {
                this.GetCommentLikeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCommentLikeOperationCompleted);
            }
            // The request holds the login context and the id; completion goes through the cached
            // delegate.
            this.InvokeAsync("GetCommentLike", new object[] {
                        loginContextId,
                        commentLikeId}, this.GetCommentLikeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetCommentLikeAsync.
        /// </summary>
        private void OnGetCommentLikeOperationCompleted(object arg) {
            if ((this.GetCommentLikeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCommentLikeCompleted(this, new GetCommentLikeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetCommentLikeBySubject", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentLikeDTO GetCommentLikeBySubject(string loginContextId, int commentId, int subjectId) {
            // Both ids are int, with commentId first and subjectId second. Reversing them compiles
            // but asks the server about the wrong pair.
            object[] results = this.Invoke("GetCommentLikeBySubject", new object[] {
                    loginContextId,
                    commentId,
                    subjectId});
            // Returns one DTO, or null if element zero is null.
            return ((CommentLikeDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCommentLikeBySubject(string loginContextId, int commentId, int subjectId, System.AsyncCallback callback, object asyncState) {
            // Keeps the commentId-then-subjectId order used by the blocking call.
            return this.BeginInvoke("GetCommentLikeBySubject", new object[] {
                        loginContextId,
                        commentId,
                        subjectId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentLikeDTO EndGetCommentLikeBySubject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same reference cast as the blocking call.
            return ((CommentLikeDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetCommentLikeBySubjectAsync(string loginContextId, int commentId, int subjectId) {
            // Forwards with a null user state.
            this.GetCommentLikeBySubjectAsync(loginContextId, commentId, subjectId, null);
        }
        
        /// <remarks/>
        public void GetCommentLikeBySubjectAsync(string loginContextId, int commentId, int subjectId, object userState) {
            // Creates the delegate on the first Async call only.
            if ((this.GetCommentLikeBySubjectOperationCompleted == null)) {
                this.GetCommentLikeBySubjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCommentLikeBySubjectOperationCompleted);
            }
            this.InvokeAsync("GetCommentLikeBySubject", new object[] {
                        loginContextId,
                        commentId,
                        subjectId}, this.GetCommentLikeBySubjectOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetCommentLikeBySubjectAsync.
        /// </summary>
        private void OnGetCommentLikeBySubjectOperationCompleted(object arg) {
            if ((this.GetCommentLikeBySubjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCommentLikeBySubjectCompleted(this, new GetCommentLikeBySubjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListCommentLikes", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentLikeDTO[] ListCommentLikes(string loginContextId, int commentId) {
            // Sends the login context and one comment id; the reply is an array of like DTOs.
            object[] results = this.Invoke("ListCommentLikes", new object[] {
                    loginContextId,
                    commentId});
            // The array cast lets null through, so an empty result may arrive as null rather than
            // as an empty array.
            return ((CommentLikeDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListCommentLikes(string loginContextId, int commentId, System.AsyncCallback callback, object asyncState) {
            // Begin form of ListCommentLikes, with the same two values.
            return this.BeginInvoke("ListCommentLikes", new object[] {
                        loginContextId,
                        commentId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CommentLikeDTO[] EndListCommentLikes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CommentLikeDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListCommentLikesAsync(string loginContextId, int commentId) {
            // Forwards with a null user state.
            this.ListCommentLikesAsync(loginContextId, commentId, null);
        }
        
        /// <remarks/>
        public void ListCommentLikesAsync(string loginContextId, int commentId, object userState) {
            // Builds the delegate once per proxy instance.
            if ((this.ListCommentLikesOperationCompleted == null)) {
                this.ListCommentLikesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListCommentLikesOperationCompleted);
            }
            this.InvokeAsync("ListCommentLikes", new object[] {
                        loginContextId,
                        commentId}, this.ListCommentLikesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ListCommentLikesAsync.
        /// </summary>
        private void OnListCommentLikesOperationCompleted(object arg) {
            if ((this.ListCommentLikesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListCommentLikesCompleted(this, new ListCommentLikesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsFlightModeFeatureLicensed", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsFlightModeFeatureLicensed(string loginContextId) {
            // Only the login context is sent. The bool reply is unboxed from element zero, so a
            // null there throws instead of reading as false.
            object[] results = this.Invoke("IsFlightModeFeatureLicensed", new object[] {
                    loginContextId});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsFlightModeFeatureLicensed(string loginContextId, System.AsyncCallback callback, object asyncState) {
            // The request holds one value; callback and asyncState stay on the client.
            return this.BeginInvoke("IsFlightModeFeatureLicensed", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsFlightModeFeatureLicensed(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes under the same rule as the blocking call.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsFlightModeFeatureLicensedAsync(string loginContextId) {
            // Forwards with a null user state.
            this.IsFlightModeFeatureLicensedAsync(loginContextId, null);
        }
        
        /// <remarks/>
        public void IsFlightModeFeatureLicensedAsync(string loginContextId, object userState) {
            // Creates the delegate on first use.
            if ((this.IsFlightModeFeatureLicensedOperationCompleted == null)) {
                this.IsFlightModeFeatureLicensedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsFlightModeFeatureLicensedOperationCompleted);
            }
            this.InvokeAsync("IsFlightModeFeatureLicensed", new object[] {
                        loginContextId}, this.IsFlightModeFeatureLicensedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for IsFlightModeFeatureLicensedAsync; the bool result reaches
        /// subscribers through its own args type.
        /// </summary>
        private void OnIsFlightModeFeatureLicensedOperationCompleted(object arg) {
            if ((this.IsFlightModeFeatureLicensedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsFlightModeFeatureLicensedCompleted(this, new IsFlightModeFeatureLicensedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetUserTypeRuntimePermission", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserTypeRuntimePermissionDTO GetUserTypeRuntimePermission(string accessKey, int subjectId) {
            // The access key and subjectId are sent. Alone among the operations in this class, this
            // one carries no loginContextId in its request.
            object[] results = this.Invoke("GetUserTypeRuntimePermission", new object[] {
                    accessKey,
                    subjectId});
            // Element zero is cast to UserTypeRuntimePermissionDTO, and null passes through.
            return ((UserTypeRuntimePermissionDTO)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserTypeRuntimePermission(string accessKey, int subjectId, System.AsyncCallback callback, object asyncState) {
            // As in the synchronous call, the access key and subjectId go in the request array.
            return this.BeginInvoke("GetUserTypeRuntimePermission", new object[] {
                        accessKey,
                        subjectId}, callback, asyncState);
        }
        
        /// <remarks/>
        public UserTypeRuntimePermissionDTO EndGetUserTypeRuntimePermission(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same cast as the blocking call.
            return ((UserTypeRuntimePermissionDTO)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserTypeRuntimePermissionAsync(string accessKey, int subjectId) {
            // Forwards the access key and subjectId with a null user state.
            this.GetUserTypeRuntimePermissionAsync(accessKey, subjectId, null);
        }
        
        /// <remarks/>
        public void GetUserTypeRuntimePermissionAsync(string accessKey, int subjectId, object userState) {
            // Creates the delegate on first use.
            if ((this.GetUserTypeRuntimePermissionOperationCompleted == null)) {
                this.GetUserTypeRuntimePermissionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserTypeRuntimePermissionOperationCompleted);
            }
            // This Async request also carries the access key rather than a login context id.
            this.InvokeAsync("GetUserTypeRuntimePermission", new object[] {
                        accessKey,
                        subjectId}, this.GetUserTypeRuntimePermissionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetUserTypeRuntimePermissionAsync.
        /// </summary>
        private void OnGetUserTypeRuntimePermissionOperationCompleted(object arg) {
            if ((this.GetUserTypeRuntimePermissionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserTypeRuntimePermissionCompleted(this, new GetUserTypeRuntimePermissionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsContainSubWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsContainSubWorkgroup(string loginContextId, int workgroupId) {
            // Sends the login context and one workgroup id.
            object[] results = this.Invoke("IsContainSubWorkgroup", new object[] {
                    loginContextId,
                    workgroupId});
            // Unboxes a bool from element zero; null or any other type throws.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsContainSubWorkgroup(string loginContextId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            // Begin form with the same two values.
            return this.BeginInvoke("IsContainSubWorkgroup", new object[] {
                        loginContextId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsContainSubWorkgroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same unboxing rule as the blocking call.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsContainSubWorkgroupAsync(string loginContextId, int workgroupId) {
            // Forwards with a null user state.
            this.IsContainSubWorkgroupAsync(loginContextId, workgroupId, null);
        }
        
        /// <remarks/>
        public void IsContainSubWorkgroupAsync(string loginContextId, int workgroupId, object userState) {
            // Creates the delegate on first use.
            if ((this.IsContainSubWorkgroupOperationCompleted == null)) {
                this.IsContainSubWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsContainSubWorkgroupOperationCompleted);
            }
            this.InvokeAsync("IsContainSubWorkgroup", new object[] {
                        loginContextId,
                        workgroupId}, this.IsContainSubWorkgroupOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for IsContainSubWorkgroupAsync.
        /// </summary>
        private void OnIsContainSubWorkgroupOperationCompleted(object arg) {
            if ((this.IsContainSubWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsContainSubWorkgroupCompleted(this, new IsContainSubWorkgroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListAllWorkgroups", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO[] ListAllWorkgroups(string loginContextId) {
            // Only the login context is sent; there is no filter argument in this request.
            object[] results = this.Invoke("ListAllWorkgroups", new object[] {
                    loginContextId});
            // The reply is a WorkgroupDTO array, and null passes through the cast.
            return ((WorkgroupDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListAllWorkgroups(string loginContextId, System.AsyncCallback callback, object asyncState) {
            // Begin form with the single login context value.
            return this.BeginInvoke("ListAllWorkgroups", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <remarks/>
        public WorkgroupDTO[] EndListAllWorkgroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same array cast as the blocking call.
            return ((WorkgroupDTO[])(results[0]));
        }
        
        /// <remarks/>
        public void ListAllWorkgroupsAsync(string loginContextId) {
            // Forwards with a null user state.
            this.ListAllWorkgroupsAsync(loginContextId, null);
        }
        
        /// <remarks/>
        public void ListAllWorkgroupsAsync(string loginContextId, object userState) {
            // Creates the delegate on first use.
            if ((this.ListAllWorkgroupsOperationCompleted == null)) {
                this.ListAllWorkgroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListAllWorkgroupsOperationCompleted);
            }
            this.InvokeAsync("ListAllWorkgroups", new object[] {
                        loginContextId}, this.ListAllWorkgroupsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ListAllWorkgroupsAsync.
        /// </summary>
        private void OnListAllWorkgroupsOperationCompleted(object arg) {
            if ((this.ListAllWorkgroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListAllWorkgroupsCompleted(this, new ListAllWorkgroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListPermissibleComments", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CommentDTO[] ListPermissibleComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto) {
            // The filter DTO is sent as one nested element after the login context. The reply is a
            // comment array, the same type GetFeedbackResultList returns.
            object[] results = this.Invoke("ListPermissibleComments", new object[] {
                    loginContextId,
                    listCommentParamsDto});
            // A null element gives a null array.
            return ((CommentDTO[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListPermissibleComments(string loginContextId, ListCommentParamsDTO listCommentParamsDto, System.AsyncCallback callback, object asyncState) {
            // Same two values and order as ListPermissibleComments; callback and asyncState go to
            // the base class, not into the request.
            return this.BeginInvoke("ListPermissibleComments", new object[] {
                        loginContextId,
                        listCommentParamsDto}, callback, asyncState);
        }
    }
}
