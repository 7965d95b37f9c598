/*
 * Client-side SOAP proxy methods for a remote review and workgroup service. They cover comment
 * statistics, participant and ownership permission checks, and workgroup membership queries. Most
 * operations come in three calling styles: a blocking call, a Begin/End pair built on
 * IAsyncResult, and an event-based Async call whose result arrives through a Completed event. All
 * of them pack their arguments into an object array and pass an operation name to the base
 * protocol class, which serializes, sends and unpacks the reply. The event-based style relies on
 * per-operation callback fields and Completed events that these methods read and lazily fill.
 */
namespace Selnomex.Tara.TaraWeb.TaraWS {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class TaraWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts a non-blocking GetCommentStats request and returns at once. The returned
        /// IAsyncResult must later be handed to EndGetCommentStats to collect the reply or its
        /// error. The callback, if not null, runs when the response arrives, and asyncState is
        /// carried through unchanged for the caller's own use.
        /// </summary>
        public System.IAsyncResult BeginGetCommentStats(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCommentStats", new object[] {
                        loginContextId,
                        commentStatsParamsDto}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the request begun by BeginGetCommentStats finishes. A SOAP fault or
        /// transport error raised during that call is rethrown here rather than in Begin. The reply
        /// holds one value, the statistics array, so it is taken from the first slot of results.
        /// </summary>
        public CommentStatsDTO[] EndGetCommentStats(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CommentStatsDTO[])(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState. A handler that receives its result
        /// cannot tell it apart from other calls made the same way.
        /// </summary>
        public void GetCommentStatsAsync(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto) {
            this.GetCommentStatsAsync(loginContextId, commentStatsParamsDto, null);
        }
        
        /// <summary>
        /// Event-based form. It returns immediately, and the outcome is delivered later through
        /// GetCommentStatsCompleted on the synchronization context that was current when this
        /// method was called. userState comes back in the event args and lets a handler tell
        /// overlapping calls apart.
        /// </summary>
        public void GetCommentStatsAsync(string loginContextId, CommentStatsParamsDTO commentStatsParamsDto, object userState) {
            // The completion delegate is built once and reused for every later call of this
            // operation. Creating it twice would do no harm, because both delegates would point at
            // the same handler.
            if ((this.GetCommentStatsOperationCompleted == null)) {
                this.GetCommentStatsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCommentStatsOperationCompleted);
            }
            // The operation name must match a proxy method carrying the SOAP attribute. The array
            // must list arguments in that method's parameter order, since the base class pairs
            // them by position.
            this.InvokeAsync("GetCommentStats", new object[] {
                        loginContextId,
                        commentStatsParamsDto}, this.GetCommentStatsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the raw completion from the base class and converts it into the
        /// operation-specific event args that subscribers expect.
        /// </summary>
        private void OnGetCommentStatsOperationCompleted(object arg) {
            // When nobody has subscribed, the reply, including any error, is simply dropped, and
            // nothing is thrown to the caller.
            if ((this.GetCommentStatsCompleted != null)) {
                // The base class always passes InvokeCompletedEventArgs here, which carries the
                // results array, any error, the cancelled flag and the caller's userState.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCommentStatsCompleted(this, new GetCommentStatsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Document/literal wrapped style means the arguments travel as child elements of one
        /// wrapper element named after the operation. Each element is named after its C# parameter,
        /// so renaming a parameter changes what goes on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/HasParticipantRight", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasParticipantRight(string loginContextId, int reviewId, int subjectId, int participantId, string requiredPermission) {
            // Blocking call: the thread waits for the full round trip. A SOAP fault from the
            // server surfaces here as an exception instead of a false result.
            object[] results = this.Invoke("HasParticipantRight", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId,
                        participantId,
                        requiredPermission});
            // The response carries a single boolean, which is unboxed from the first slot. A reply
            // of another type would make this cast throw.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Begin half of the asynchronous pattern for the participant right check. It sends the
        /// same five arguments in the same order as the blocking call.
        /// </summary>
        public System.IAsyncResult BeginHasParticipantRight(string loginContextId, int reviewId, int subjectId, int participantId, string requiredPermission, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasParticipantRight", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId,
                        participantId,
                        requiredPermission}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult from BeginHasParticipantRight. Any error raised while the request
        /// ran is thrown from here.
        /// </summary>
        public bool EndHasParticipantRight(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState, so the completed event gives no way to match the result
        /// to this specific call.
        /// </summary>
        public void HasParticipantRightAsync(string loginContextId, int reviewId, int subjectId, int participantId, string requiredPermission) {
            this.HasParticipantRightAsync(loginContextId, reviewId, subjectId, participantId, requiredPermission, null);
        }
        
        /// <summary>
        /// Event-based variant of the participant right check. The boolean answer arrives in
        /// HasParticipantRightCompleted, never as a return value.
        /// </summary>
        public void HasParticipantRightAsync(string loginContextId, int reviewId, int subjectId, int participantId, string requiredPermission, object userState) {
            if ((this.HasParticipantRightOperationCompleted == null)) {
                this.HasParticipantRightOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasParticipantRightOperationCompleted);
            }
            this.InvokeAsync("HasParticipantRight", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId,
                        participantId,
                        requiredPermission}, this.HasParticipantRightOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises HasParticipantRightCompleted only if a handler is attached. Errors and
        /// cancellation are reported through the event args instead of being thrown.
        /// </summary>
        private void OnHasParticipantRightOperationCompleted(object arg) {
            if ((this.HasParticipantRightCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasParticipantRightCompleted(this, new HasParticipantRightCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A separate remote operation with its own SOAP action. It differs from
        /// HasParticipantRight by an extra documentId, which comes between reviewId and subjectId
        /// in the argument list.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/HasParticipantRight1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasParticipantRight1(string loginContextId, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission) {
            // Order matters here. A call with reviewId 3, documentId 7 and subjectId 12 must be
            // packed as [ctx, 3, 7, 12, ...]. Swapping the two middle ints would still compile and
            // send, but the server would see 7 as the subject.
            object[] results = this.Invoke("HasParticipantRight1", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        subjectId,
                        participantId,
                        requiredPermission});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginHasParticipantRight1(string loginContextId, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasParticipantRight1", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        subjectId,
                        participantId,
                        requiredPermission}, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the boolean for a call started by BeginHasParticipantRight1. Passing an
        /// IAsyncResult from a different Begin method does not belong to this operation.
        /// </summary>
        public bool EndHasParticipantRight1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void HasParticipantRight1Async(string loginContextId, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission) {
            this.HasParticipantRight1Async(loginContextId, reviewId, documentId, subjectId, participantId, requiredPermission, null);
        }
        
        /// <summary>
        /// Each numbered variant has its own completion delegate and event. Results of
        /// HasParticipantRight1 never appear in HasParticipantRightCompleted.
        /// </summary>
        public void HasParticipantRight1Async(string loginContextId, int reviewId, int documentId, int subjectId, int participantId, string requiredPermission, object userState) {
            if ((this.HasParticipantRight1OperationCompleted == null)) {
                this.HasParticipantRight1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasParticipantRight1OperationCompleted);
            }
            this.InvokeAsync("HasParticipantRight1", new object[] {
                        loginContextId,
                        reviewId,
                        documentId,
                        subjectId,
                        participantId,
                        requiredPermission}, this.HasParticipantRight1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the generic completion into HasParticipantRight1CompletedEventArgs, copying
        /// results, error, cancelled flag and userState in that order.
        /// </summary>
        private void OnHasParticipantRight1OperationCompleted(object arg) {
            if ((this.HasParticipantRight1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasParticipantRight1Completed(this, new HasParticipantRight1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Asks the service whether the given subject owns the given review. The answer is a plain
        /// boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/IsReviewOwner", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsReviewOwner(string loginContextId, int reviewId, int subjectId) {
            // Three arguments, packed in declaration order: the login context, then reviewId, then
            // subjectId.
            object[] results = this.Invoke("IsReviewOwner", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsReviewOwner(string loginContextId, int reviewId, int subjectId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsReviewOwner", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the ownership check begun earlier completes, then unboxes its single
        /// boolean result.
        /// </summary>
        public bool EndIsReviewOwner(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsReviewOwnerAsync(string loginContextId, int reviewId, int subjectId) {
            this.IsReviewOwnerAsync(loginContextId, reviewId, subjectId, null);
        }
        
        /// <summary>
        /// Non-blocking ownership check. The answer is read from IsReviewOwnerCompleted, and the
        /// userState passed here comes back with it.
        /// </summary>
        public void IsReviewOwnerAsync(string loginContextId, int reviewId, int subjectId, object userState) {
            if ((this.IsReviewOwnerOperationCompleted == null)) {
                this.IsReviewOwnerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsReviewOwnerOperationCompleted);
            }
            this.InvokeAsync("IsReviewOwner", new object[] {
                        loginContextId,
                        reviewId,
                        subjectId}, this.IsReviewOwnerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished ownership check to IsReviewOwnerCompleted subscribers. If the list
        /// is empty, the result is discarded.
        /// </summary>
        private void OnIsReviewOwnerOperationCompleted(object arg) {
            if ((this.IsReviewOwnerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsReviewOwnerCompleted(this, new IsReviewOwnerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes its permission inputs as strings rather than ids. Their capitalised parameter
        /// names become the element names in the wrapped request, so they must stay as written to
        /// match what the service expects.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/HasRequiredPermission", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasRequiredPermission(string loginContextId, string PermissionType, string Role, string RequiredRight) {
            // Four strings, with loginContextId first. Every argument here is a reference, so any
            // of them may be null when sent.
            object[] results = this.Invoke("HasRequiredPermission", new object[] {
                        loginContextId,
                        PermissionType,
                        Role,
                        RequiredRight});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginHasRequiredPermission(string loginContextId, string PermissionType, string Role, string RequiredRight, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasRequiredPermission", new object[] {
                        loginContextId,
                        PermissionType,
                        Role,
                        RequiredRight}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the boolean from a HasRequiredPermission call started with
        /// BeginHasRequiredPermission, or throws the error that call met.
        /// </summary>
        public bool EndHasRequiredPermission(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void HasRequiredPermissionAsync(string loginContextId, string PermissionType, string Role, string RequiredRight) {
            this.HasRequiredPermissionAsync(loginContextId, PermissionType, Role, RequiredRight, null);
        }
        
        /// <summary>
        /// Event-based form of the permission check. Because it returns void, a caller that needs
        /// the answer must subscribe to HasRequiredPermissionCompleted before calling.
        /// </summary>
        public void HasRequiredPermissionAsync(string loginContextId, string PermissionType, string Role, string RequiredRight, object userState) {
            if ((this.HasRequiredPermissionOperationCompleted == null)) {
                this.HasRequiredPermissionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasRequiredPermissionOperationCompleted);
            }
            this.InvokeAsync("HasRequiredPermission", new object[] {
                        loginContextId,
                        PermissionType,
                        Role,
                        RequiredRight}, this.HasRequiredPermissionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Translates the base completion into HasRequiredPermissionCompletedEventArgs for
        /// subscribers. This runs on the context captured when the Async call started.
        /// </summary>
        private void OnHasRequiredPermissionOperationCompleted(object arg) {
            if ((this.HasRequiredPermissionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasRequiredPermissionCompleted(this, new HasRequiredPermissionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Distinct operation with its own SOAP action. It adds SubjectId and WorkgroupId ahead of
        /// the three permission strings that HasRequiredPermission takes.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/HasRequiredPermission1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasRequiredPermission1(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight) {
            // Six arguments in declaration order. The two ints sit between the login context and
            // the strings, matching the parameter list this name resolves to.
            object[] results = this.Invoke("HasRequiredPermission1", new object[] {
                        loginContextId,
                        SubjectId,
                        WorkgroupId,
                        PermissionType,
                        Role,
                        RequiredRight});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginHasRequiredPermission1(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasRequiredPermission1", new object[] {
                        loginContextId,
                        SubjectId,
                        WorkgroupId,
                        PermissionType,
                        Role,
                        RequiredRight}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a HasRequiredPermission1 request and unboxes the single boolean it returns.
        /// </summary>
        public bool EndHasRequiredPermission1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void HasRequiredPermission1Async(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight) {
            this.HasRequiredPermission1Async(loginContextId, SubjectId, WorkgroupId, PermissionType, Role, RequiredRight, null);
        }
        
        /// <summary>
        /// The lazily created delegate and the event used here are separate from those of
        /// HasRequiredPermission, so handlers for one never see results of the other.
        /// </summary>
        public void HasRequiredPermission1Async(string loginContextId, int SubjectId, int WorkgroupId, string PermissionType, string Role, string RequiredRight, object userState) {
            if ((this.HasRequiredPermission1OperationCompleted == null)) {
                this.HasRequiredPermission1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasRequiredPermission1OperationCompleted);
            }
            this.InvokeAsync("HasRequiredPermission1", new object[] {
                        loginContextId,
                        SubjectId,
                        WorkgroupId,
                        PermissionType,
                        Role,
                        RequiredRight}, this.HasRequiredPermission1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises HasRequiredPermission1Completed when subscribed. Otherwise the finished call
        /// leaves no trace.
        /// </summary>
        private void OnHasRequiredPermission1OperationCompleted(object arg) {
            if ((this.HasRequiredPermission1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasRequiredPermission1Completed(this, new HasRequiredPermission1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes only the login context and a review id. The service answers whether the current
        /// login may take control of that review.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/HasTakeControlOfReviewRight", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasTakeControlOfReviewRight(string loginContextId, int reviewId) {
            // The shortest argument list among the boolean checks here: two values, context first.
            object[] results = this.Invoke("HasTakeControlOfReviewRight", new object[] {
                        loginContextId,
                        reviewId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginHasTakeControlOfReviewRight(string loginContextId, int reviewId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasTakeControlOfReviewRight", new object[] {
                        loginContextId,
                        reviewId}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the result of BeginHasTakeControlOfReviewRight and returns its boolean.
        /// </summary>
        public bool EndHasTakeControlOfReviewRight(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void HasTakeControlOfReviewRightAsync(string loginContextId, int reviewId) {
            this.HasTakeControlOfReviewRightAsync(loginContextId, reviewId, null);
        }
        
        /// <summary>
        /// Fire-and-forget from the caller's view. The answer is available only through
        /// HasTakeControlOfReviewRightCompleted.
        /// </summary>
        public void HasTakeControlOfReviewRightAsync(string loginContextId, int reviewId, object userState) {
            if ((this.HasTakeControlOfReviewRightOperationCompleted == null)) {
                this.HasTakeControlOfReviewRightOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasTakeControlOfReviewRightOperationCompleted);
            }
            this.InvokeAsync("HasTakeControlOfReviewRight", new object[] {
                        loginContextId,
                        reviewId}, this.HasTakeControlOfReviewRightOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the operation-specific args from the base completion and raises the event for any
        /// attached handlers.
        /// </summary>
        private void OnHasTakeControlOfReviewRightOperationCompleted(object arg) {
            if ((this.HasTakeControlOfReviewRightCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasTakeControlOfReviewRightCompleted(this, new HasTakeControlOfReviewRightCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Unlike the id-based checks, this sends a whole SubjectDTO object. XML serialization
        /// writes its public members into the request alongside the workgroup id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/SubjectInWorkgroup", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SubjectInWorkgroup(string loginContextId, SubjectDTO subjectDto, int workgroupid) {
            // The DTO travels inside the argument array like any other value. Its contents are
            // serialized at send time, so changes made to it before this call are what the server
            // sees.
            object[] results = this.Invoke("SubjectInWorkgroup", new object[] {
                        loginContextId,
                        subjectDto,
                        workgroupid});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginSubjectInWorkgroup(string loginContextId, SubjectDTO subjectDto, int workgroupid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SubjectInWorkgroup", new object[] {
                        loginContextId,
                        subjectDto,
                        workgroupid}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the workgroup membership check and returns the boolean from the first result slot.
        /// </summary>
        public bool EndSubjectInWorkgroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void SubjectInWorkgroupAsync(string loginContextId, SubjectDTO subjectDto, int workgroupid) {
            this.SubjectInWorkgroupAsync(loginContextId, subjectDto, workgroupid, null);
        }
        
        /// <summary>
        /// Event-based membership check. The SubjectDTO is still referenced until the request is
        /// serialized, so changing it right after this call may affect what is sent.
        /// </summary>
        public void SubjectInWorkgroupAsync(string loginContextId, SubjectDTO subjectDto, int workgroupid, object userState) {
            if ((this.SubjectInWorkgroupOperationCompleted == null)) {
                this.SubjectInWorkgroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubjectInWorkgroupOperationCompleted);
            }
            this.InvokeAsync("SubjectInWorkgroup", new object[] {
                        loginContextId,
                        subjectDto,
                        workgroupid}, this.SubjectInWorkgroupOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the membership result to SubjectInWorkgroupCompleted subscribers. A missing
        /// subscriber means the result is silently lost.
        /// </summary>
        private void OnSubjectInWorkgroupOperationCompleted(object arg) {
            if ((this.SubjectInWorkgroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SubjectInWorkgroupCompleted(this, new SubjectInWorkgroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns an array of workgroups for a subject, filtered by a permission string and a flag
        /// for including membership. The reply is deserialized into WorkgroupDTO objects.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListWorkgroupsForSubject", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO[] ListWorkgroupsForSubject(string loginContextId, int subjectId, string workgroupPermission, bool includeMember) {
            // Four arguments in declaration order. The boolean includeMember is boxed into the
            // array like the int.
            object[] results = this.Invoke("ListWorkgroupsForSubject", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupPermission,
                        includeMember});
            // The first result slot holds the whole deserialized array, cast back to
            // WorkgroupDTO[].
            return ((WorkgroupDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginListWorkgroupsForSubject(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListWorkgroupsForSubject", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupPermission,
                        includeMember}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the array from BeginListWorkgroupsForSubject. A failure during the call is
        /// rethrown here.
        /// </summary>
        public WorkgroupDTO[] EndListWorkgroupsForSubject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupDTO[])(results[0]));
        }
        
        public void ListWorkgroupsForSubjectAsync(string loginContextId, int subjectId, string workgroupPermission, bool includeMember) {
            this.ListWorkgroupsForSubjectAsync(loginContextId, subjectId, workgroupPermission, includeMember, null);
        }
        
        /// <summary>
        /// Non-blocking list request. The array arrives in ListWorkgroupsForSubjectCompleted,
        /// together with any error and the cancelled flag.
        /// </summary>
        public void ListWorkgroupsForSubjectAsync(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, object userState) {
            if ((this.ListWorkgroupsForSubjectOperationCompleted == null)) {
                this.ListWorkgroupsForSubjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListWorkgroupsForSubjectOperationCompleted);
            }
            this.InvokeAsync("ListWorkgroupsForSubject", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupPermission,
                        includeMember}, this.ListWorkgroupsForSubjectOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the list-completed event only when a handler is attached.
        /// </summary>
        private void OnListWorkgroupsForSubjectOperationCompleted(object arg) {
            if ((this.ListWorkgroupsForSubjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListWorkgroupsForSubjectCompleted(this, new ListWorkgroupsForSubjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Separate operation with its own SOAP action. It adds includeTaskgroup as the last
        /// argument, after includeMember.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListWorkgroupsForSubject1", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO[] ListWorkgroupsForSubject1(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup) {
            // Five arguments. Both booleans are boxed in the order includeMember then
            // includeTaskgroup, so their positions must not be swapped.
            object[] results = this.Invoke("ListWorkgroupsForSubject1", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupPermission,
                        includeMember,
                        includeTaskgroup});
            return ((WorkgroupDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginListWorkgroupsForSubject1(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListWorkgroupsForSubject1", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupPermission,
                        includeMember,
                        includeTaskgroup}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the WorkgroupDTO array from a call begun with BeginListWorkgroupsForSubject1.
        /// </summary>
        public WorkgroupDTO[] EndListWorkgroupsForSubject1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupDTO[])(results[0]));
        }
        
        public void ListWorkgroupsForSubject1Async(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup) {
            this.ListWorkgroupsForSubject1Async(loginContextId, subjectId, workgroupPermission, includeMember, includeTaskgroup, null);
        }
        
        /// <summary>
        /// Uses its own completion delegate and event, independent of the four-argument
        /// ListWorkgroupsForSubject operation.
        /// </summary>
        public void ListWorkgroupsForSubject1Async(string loginContextId, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup, object userState) {
            if ((this.ListWorkgroupsForSubject1OperationCompleted == null)) {
                this.ListWorkgroupsForSubject1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnListWorkgroupsForSubject1OperationCompleted);
            }
            this.InvokeAsync("ListWorkgroupsForSubject1", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupPermission,
                        includeMember,
                        includeTaskgroup}, this.ListWorkgroupsForSubject1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the five-argument list result to ListWorkgroupsForSubject1Completed
        /// subscribers.
        /// </summary>
        private void OnListWorkgroupsForSubject1OperationCompleted(object arg) {
            if ((this.ListWorkgroupsForSubject1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListWorkgroupsForSubject1Completed(this, new ListWorkgroupsForSubject1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends only the login context. Which workgroups come back depends on the server's view of
        /// that context, not on any id passed here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListWorkgroupsVisibleForSubject", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupDTO[] ListWorkgroupsVisibleForSubject(string loginContextId) {
            // A one-element argument array: the login context alone.
            object[] results = this.Invoke("ListWorkgroupsVisibleForSubject", new object[] {
                        loginContextId});
            return ((WorkgroupDTO[])(results[0]));
        }
        
        public System.IAsyncResult BeginListWorkgroupsVisibleForSubject(string loginContextId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListWorkgroupsVisibleForSubject", new object[] {
                        loginContextId}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the visible-workgroups array and returns it from the first result slot.
        /// </summary>
        public WorkgroupDTO[] EndListWorkgroupsVisibleForSubject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupDTO[])(results[0]));
        }
        
        public void ListWorkgroupsVisibleForSubjectAsync(string loginContextId) {
            this.ListWorkgroupsVisibleForSubjectAsync(loginContextId, null);
        }
        
        /// <summary>
        /// Event-based form. userState is the only way for a handler to tell apart overlapping
        /// calls, since the argument is just the context.
        /// </summary>
        public void ListWorkgroupsVisibleForSubjectAsync(string loginContextId, object userState) {
            if ((this.ListWorkgroupsVisibleForSubjectOperationCompleted == null)) {
                this.ListWorkgroupsVisibleForSubjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListWorkgroupsVisibleForSubjectOperationCompleted);
            }
            this.InvokeAsync("ListWorkgroupsVisibleForSubject", new object[] {
                        loginContextId}, this.ListWorkgroupsVisibleForSubjectOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished visible-workgroups call to its event when subscribed.
        /// </summary>
        private void OnListWorkgroupsVisibleForSubjectOperationCompleted(object arg) {
            if ((this.ListWorkgroupsVisibleForSubjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListWorkgroupsVisibleForSubjectCompleted(this, new ListWorkgroupsVisibleForSubjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches a single workgroup member by its id and returns one WorkgroupMemberDTO, not an
        /// array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetWorkgroupMember", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupMemberDTO GetWorkgroupMember(string loginContextId, int workgroupMemberId) {
            // Two arguments: the login context, then workgroupMemberId.
            object[] results = this.Invoke("GetWorkgroupMember", new object[] {
                        loginContextId,
                        workgroupMemberId});
            return ((WorkgroupMemberDTO)(results[0]));
        }
        
        public System.IAsyncResult BeginGetWorkgroupMember(string loginContextId, int workgroupMemberId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkgroupMember", new object[] {
                        loginContextId,
                        workgroupMemberId}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends GetWorkgroupMember and casts the single result to WorkgroupMemberDTO.
        /// </summary>
        public WorkgroupMemberDTO EndGetWorkgroupMember(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkgroupMemberDTO)(results[0]));
        }
        
        public void GetWorkgroupMemberAsync(string loginContextId, int workgroupMemberId) {
            this.GetWorkgroupMemberAsync(loginContextId, workgroupMemberId, null);
        }
        
        /// <summary>
        /// Non-blocking member fetch. The DTO arrives through GetWorkgroupMemberCompleted.
        /// </summary>
        public void GetWorkgroupMemberAsync(string loginContextId, int workgroupMemberId, object userState) {
            if ((this.GetWorkgroupMemberOperationCompleted == null)) {
                this.GetWorkgroupMemberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkgroupMemberOperationCompleted);
            }
            this.InvokeAsync("GetWorkgroupMember", new object[] {
                        loginContextId,
                        workgroupMemberId}, this.GetWorkgroupMemberOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion into GetWorkgroupMemberCompletedEventArgs for any subscribed
        /// handler.
        /// </summary>
        private void OnGetWorkgroupMemberOperationCompleted(object arg) {
            if ((this.GetWorkgroupMemberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWorkgroupMemberCompleted(this, new GetWorkgroupMemberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the subject's role in a workgroup as a string, not as a boolean or a DTO.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/GetWorkgroupRoleForSubject", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetWorkgroupRoleForSubject(string loginContextId, int subjectId, int workgroupId) {
            // Subject id comes before workgroup id, matching this method's parameters. The server
            // pairs them by position.
            object[] results = this.Invoke("GetWorkgroupRoleForSubject", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetWorkgroupRoleForSubject(string loginContextId, int subjectId, int workgroupId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkgroupRoleForSubject", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupId}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the role lookup and casts the first result slot to string.
        /// </summary>
        public string EndGetWorkgroupRoleForSubject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetWorkgroupRoleForSubjectAsync(string loginContextId, int subjectId, int workgroupId) {
            this.GetWorkgroupRoleForSubjectAsync(loginContextId, subjectId, workgroupId, null);
        }
        
        /// <summary>
        /// Event-based role lookup. The string result and userState are delivered through
        /// GetWorkgroupRoleForSubjectCompleted.
        /// </summary>
        public void GetWorkgroupRoleForSubjectAsync(string loginContextId, int subjectId, int workgroupId, object userState) {
            if ((this.GetWorkgroupRoleForSubjectOperationCompleted == null)) {
                this.GetWorkgroupRoleForSubjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkgroupRoleForSubjectOperationCompleted);
            }
            this.InvokeAsync("GetWorkgroupRoleForSubject", new object[] {
                        loginContextId,
                        subjectId,
                        workgroupId}, this.GetWorkgroupRoleForSubjectOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the role-lookup event for attached handlers. Without any, the result is
        /// discarded.
        /// </summary>
        private void OnGetWorkgroupRoleForSubjectOperationCompleted(object arg) {
            if ((this.GetWorkgroupRoleForSubjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWorkgroupRoleForSubjectCompleted(this, new GetWorkgroupRoleForSubjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Lists the members of one workgroup. showInactiveUsers is sent as a boolean argument
        /// alongside the workgroup id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selnomex.com/tara/taraws/ListWorkgroupMembers", RequestNamespace="http://selnomex.com/tara/taraws", ResponseNamespace="http://selnomex.com/tara/taraws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkgroupMemberDTO[] ListWorkgroupMembers(string loginContextId, int workgroupId, bool showInactiveUsers) {
            // Blocking call with three arguments in declaration order: context, workgroupId,
            // showInactiveUsers.
            object[] results = this.Invoke("ListWorkgroupMembers", new object[] {
                        loginContextId,
                        workgroupId,
                        showInactiveUsers});
            // The whole member list is deserialized into the first result slot and cast to
            // WorkgroupMemberDTO[].
            return ((WorkgroupMemberDTO[])(results[0]));
        }
    }
}
