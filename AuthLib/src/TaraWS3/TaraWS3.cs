#pragma warning disable 1591

namespace AuthLib.TaraWS3 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://selnomex.com/tara/taraws3")]
    public partial class ImpersonateRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string accessKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string extSource;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string userName;
        
        public ImpersonateRequestBody() {
        }
        
        public ImpersonateRequestBody(string accessKey, string extSource, string userName) {
            this.accessKey = accessKey;
            this.extSource = extSource;
            this.userName = userName;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://selnomex.com/tara/taraws3")]
    public partial class EnableTrustedClientRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string accessKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string loginContextId;
        
        public EnableTrustedClientRequestBody() {
        }
        
        public EnableTrustedClientRequestBody(string accessKey, string loginContextId) {
            this.accessKey = accessKey;
            this.loginContextId = loginContextId;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ImpersonateRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Impersonate", Namespace="http://selnomex.com/tara/taraws3", Order=0)]
        public AuthLib.TaraWS3.ImpersonateRequestBody Body;
        
        public ImpersonateRequest() {
        }
        
        public ImpersonateRequest(AuthLib.TaraWS3.ImpersonateRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ImpersonateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ImpersonateResponse", Namespace="http://selnomex.com/tara/taraws3", Order=0)]
        public AuthLib.TaraWS3.ImpersonateResponseBody Body;
        
        public ImpersonateResponse() {
        }
        
        public ImpersonateResponse(AuthLib.TaraWS3.ImpersonateResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://selnomex.com/tara/taraws3")]
    public partial class ImpersonateResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ImpersonateResult;
        
        public ImpersonateResponseBody() {
        }
        
        public ImpersonateResponseBody(string ImpersonateResult) {
            this.ImpersonateResult = ImpersonateResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class Impersonate1Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Impersonate1", Namespace="http://selnomex.com/tara/taraws3", Order=0)]
        public AuthLib.TaraWS3.Impersonate1RequestBody Body;
        
        public Impersonate1Request() {
        }
        
        public Impersonate1Request(AuthLib.TaraWS3.Impersonate1RequestBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://selnomex.com/tara/taraws3")]
    public partial class Impersonate1RequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string accessKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string extSource;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string userName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string externalSessionTicket;
        
        public Impersonate1RequestBody() {
        }
        
        public Impersonate1RequestBody(string accessKey, string extSource, string userName, string externalSessionTicket) {
            this.accessKey = accessKey;
            this.extSource = extSource;
            this.userName = userName;
            this.externalSessionTicket = externalSessionTicket;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class Impersonate1Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Impersonate1Response", Namespace="http://selnomex.com/tara/taraws3", Order=0)]
        public AuthLib.TaraWS3.Impersonate1ResponseBody Body;
        
        public Impersonate1Response() {
        }
        
        public Impersonate1Response(AuthLib.TaraWS3.Impersonate1ResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://selnomex.com/tara/taraws3")]
    public partial class Impersonate1ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string Impersonate1Result;
        
        public Impersonate1ResponseBody() {
        }
        
        public Impersonate1ResponseBody(string Impersonate1Result) {
            this.Impersonate1Result = Impersonate1Result;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EnableTrustedClientRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="EnableTrustedClient", Namespace="http://selnomex.com/tara/taraws3", Order=0)]
        public AuthLib.TaraWS3.EnableTrustedClientRequestBody Body;
        
        public EnableTrustedClientRequest() {
        }
        
        public EnableTrustedClientRequest(AuthLib.TaraWS3.EnableTrustedClientRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="EnableTrustedClientResponse", WrapperNamespace="http://selnomex.com/tara/taraws3", IsWrapped=true)]
    public partial class EnableTrustedClientResponse {
        
        public EnableTrustedClientResponse() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class ImpersonateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ImpersonateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class Impersonate1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public Impersonate1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class TaraWS3SoapClient : System.ServiceModel.ClientBase<AuthLib.TaraWS3.TaraWS3Soap>, AuthLib.TaraWS3.TaraWS3Soap {

        private System.ServiceModel.ClientBase<TaraWS3Soap>.BeginOperationDelegate onBeginImpersonateDelegate;

        private System.ServiceModel.ClientBase<TaraWS3Soap>.EndOperationDelegate onEndImpersonateDelegate;

        private System.Threading.SendOrPostCallback onImpersonateCompletedDelegate;

        private System.ServiceModel.ClientBase<TaraWS3Soap>.BeginOperationDelegate onBeginImpersonate1Delegate;

        private System.ServiceModel.ClientBase<TaraWS3Soap>.EndOperationDelegate onEndImpersonate1Delegate;

        private System.Threading.SendOrPostCallback onImpersonate1CompletedDelegate;

        private System.ServiceModel.ClientBase<TaraWS3Soap>.BeginOperationDelegate onBeginEnableTrustedClientDelegate;

        private System.ServiceModel.ClientBase<TaraWS3Soap>.EndOperationDelegate onEndEnableTrustedClientDelegate;

        private System.Threading.SendOrPostCallback onEnableTrustedClientCompletedDelegate;
        
        public TaraWS3SoapClient() {
        }
        
        public TaraWS3SoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TaraWS3SoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TaraWS3SoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TaraWS3SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<ImpersonateCompletedEventArgs> ImpersonateCompleted;

        public event System.EventHandler<Impersonate1CompletedEventArgs> Impersonate1Completed;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableTrustedClientCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AuthLib.TaraWS3.ImpersonateResponse AuthLib.TaraWS3.TaraWS3Soap.Impersonate(AuthLib.TaraWS3.ImpersonateRequest request) {
            return base.Channel.Impersonate(request);
        }
        
        public string Impersonate(string accessKey, string extSource, string userName) {
            AuthLib.TaraWS3.ImpersonateRequest inValue = new AuthLib.TaraWS3.ImpersonateRequest();
            inValue.Body = new AuthLib.TaraWS3.ImpersonateRequestBody();
            inValue.Body.accessKey = accessKey;
            inValue.Body.extSource = extSource;
            inValue.Body.userName = userName;
            AuthLib.TaraWS3.ImpersonateResponse retVal = ((AuthLib.TaraWS3.TaraWS3Soap)(this)).Impersonate(inValue);
            return retVal.Body.ImpersonateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AuthLib.TaraWS3.TaraWS3Soap.BeginImpersonate(AuthLib.TaraWS3.ImpersonateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginImpersonate(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginImpersonate(string accessKey, string extSource, string userName, System.AsyncCallback callback, object asyncState) {
            AuthLib.TaraWS3.ImpersonateRequest inValue = new AuthLib.TaraWS3.ImpersonateRequest();
            inValue.Body = new AuthLib.TaraWS3.ImpersonateRequestBody();
            inValue.Body.accessKey = accessKey;
            inValue.Body.extSource = extSource;
            inValue.Body.userName = userName;
            return ((AuthLib.TaraWS3.TaraWS3Soap)(this)).BeginImpersonate(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AuthLib.TaraWS3.ImpersonateResponse AuthLib.TaraWS3.TaraWS3Soap.EndImpersonate(System.IAsyncResult result) {
            return base.Channel.EndImpersonate(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndImpersonate(System.IAsyncResult result) {
            AuthLib.TaraWS3.ImpersonateResponse retVal = ((AuthLib.TaraWS3.TaraWS3Soap)(this)).EndImpersonate(result);
            return retVal.Body.ImpersonateResult;
        }
        
        private System.IAsyncResult OnBeginImpersonate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string accessKey = ((string)(inValues[0]));
            string extSource = ((string)(inValues[1]));
            string userName = ((string)(inValues[2]));
            return this.BeginImpersonate(accessKey, extSource, userName, callback, asyncState);
        }
        
        private object[] OnEndImpersonate(System.IAsyncResult result) {
            string retVal = this.EndImpersonate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnImpersonateCompleted(object state) {
            if ((this.ImpersonateCompleted != null)) {
                System.ServiceModel.ClientBase<TaraWS3Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TaraWS3Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ImpersonateCompleted(this, new ImpersonateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ImpersonateAsync(string accessKey, string extSource, string userName) {
            this.ImpersonateAsync(accessKey, extSource, userName, null);
        }
        
        public void ImpersonateAsync(string accessKey, string extSource, string userName, object userState) {
            if ((this.onBeginImpersonateDelegate == null)) {
                this.onBeginImpersonateDelegate = new System.ServiceModel.ClientBase<TaraWS3Soap>.BeginOperationDelegate(this.OnBeginImpersonate);
            }
            if ((this.onEndImpersonateDelegate == null)) {
                this.onEndImpersonateDelegate = new System.ServiceModel.ClientBase<TaraWS3Soap>.EndOperationDelegate(this.OnEndImpersonate);
            }
            if ((this.onImpersonateCompletedDelegate == null)) {
                this.onImpersonateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnImpersonateCompleted);
            }
            base.InvokeAsync(this.onBeginImpersonateDelegate, new object[] {
                        accessKey,
                        extSource,
                        userName}, this.onEndImpersonateDelegate, this.onImpersonateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AuthLib.TaraWS3.Impersonate1Response AuthLib.TaraWS3.TaraWS3Soap.Impersonate1(AuthLib.TaraWS3.Impersonate1Request request) {
            return base.Channel.Impersonate1(request);
        }
        
        public string Impersonate1(string accessKey, string extSource, string userName, string externalSessionTicket) {
            AuthLib.TaraWS3.Impersonate1Request inValue = new AuthLib.TaraWS3.Impersonate1Request();
            inValue.Body = new AuthLib.TaraWS3.Impersonate1RequestBody();
            inValue.Body.accessKey = accessKey;
            inValue.Body.extSource = extSource;
            inValue.Body.userName = userName;
            inValue.Body.externalSessionTicket = externalSessionTicket;
            AuthLib.TaraWS3.Impersonate1Response retVal = ((AuthLib.TaraWS3.TaraWS3Soap)(this)).Impersonate1(inValue);
            return retVal.Body.Impersonate1Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AuthLib.TaraWS3.TaraWS3Soap.BeginImpersonate1(AuthLib.TaraWS3.Impersonate1Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginImpersonate1(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginImpersonate1(string accessKey, string extSource, string userName, string externalSessionTicket, System.AsyncCallback callback, object asyncState) {
            AuthLib.TaraWS3.Impersonate1Request inValue = new AuthLib.TaraWS3.Impersonate1Request();
            inValue.Body = new AuthLib.TaraWS3.Impersonate1RequestBody();
            inValue.Body.accessKey = accessKey;
            inValue.Body.extSource = extSource;
            inValue.Body.userName = userName;
            inValue.Body.externalSessionTicket = externalSessionTicket;
            return ((AuthLib.TaraWS3.TaraWS3Soap)(this)).BeginImpersonate1(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AuthLib.TaraWS3.Impersonate1Response AuthLib.TaraWS3.TaraWS3Soap.EndImpersonate1(System.IAsyncResult result) {
            return base.Channel.EndImpersonate1(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndImpersonate1(System.IAsyncResult result) {
            AuthLib.TaraWS3.Impersonate1Response retVal = ((AuthLib.TaraWS3.TaraWS3Soap)(this)).EndImpersonate1(result);
            return retVal.Body.Impersonate1Result;
        }
        
        private System.IAsyncResult OnBeginImpersonate1(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string accessKey = ((string)(inValues[0]));
            string extSource = ((string)(inValues[1]));
            string userName = ((string)(inValues[2]));
            string externalSessionTicket = ((string)(inValues[3]));
            return this.BeginImpersonate1(accessKey, extSource, userName, externalSessionTicket, callback, asyncState);
        }
        
        private object[] OnEndImpersonate1(System.IAsyncResult result) {
            string retVal = this.EndImpersonate1(result);
            return new object[] {
                    retVal};
        }
        
        private void OnImpersonate1Completed(object state) {
            if ((this.Impersonate1Completed != null)) {
                System.ServiceModel.ClientBase<TaraWS3Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TaraWS3Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.Impersonate1Completed(this, new Impersonate1CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void Impersonate1Async(string accessKey, string extSource, string userName, string externalSessionTicket) {
            this.Impersonate1Async(accessKey, extSource, userName, externalSessionTicket, null);
        }
        
        public void Impersonate1Async(string accessKey, string extSource, string userName, string externalSessionTicket, object userState) {
            if ((this.onBeginImpersonate1Delegate == null)) {
                this.onBeginImpersonate1Delegate = new System.ServiceModel.ClientBase<TaraWS3Soap>.BeginOperationDelegate(this.OnBeginImpersonate1);
            }
            if ((this.onEndImpersonate1Delegate == null)) {
                this.onEndImpersonate1Delegate = new System.ServiceModel.ClientBase<TaraWS3Soap>.EndOperationDelegate(this.OnEndImpersonate1);
            }
            if ((this.onImpersonate1CompletedDelegate == null)) {
                this.onImpersonate1CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnImpersonate1Completed);
            }
            base.InvokeAsync(this.onBeginImpersonate1Delegate, new object[] {
                        accessKey,
                        extSource,
                        userName,
                        externalSessionTicket}, this.onEndImpersonate1Delegate, this.onImpersonate1CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AuthLib.TaraWS3.EnableTrustedClientResponse AuthLib.TaraWS3.TaraWS3Soap.EnableTrustedClient(AuthLib.TaraWS3.EnableTrustedClientRequest request) {
            return base.Channel.EnableTrustedClient(request);
        }
        
        public void EnableTrustedClient(string accessKey, string loginContextId) {
            AuthLib.TaraWS3.EnableTrustedClientRequest inValue = new AuthLib.TaraWS3.EnableTrustedClientRequest();
            inValue.Body = new AuthLib.TaraWS3.EnableTrustedClientRequestBody();
            inValue.Body.accessKey = accessKey;
            inValue.Body.loginContextId = loginContextId;
            AuthLib.TaraWS3.EnableTrustedClientResponse retVal = ((AuthLib.TaraWS3.TaraWS3Soap)(this)).EnableTrustedClient(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AuthLib.TaraWS3.TaraWS3Soap.BeginEnableTrustedClient(AuthLib.TaraWS3.EnableTrustedClientRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableTrustedClient(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableTrustedClient(string accessKey, string loginContextId, System.AsyncCallback callback, object asyncState) {
            AuthLib.TaraWS3.EnableTrustedClientRequest inValue = new AuthLib.TaraWS3.EnableTrustedClientRequest();
            inValue.Body = new AuthLib.TaraWS3.EnableTrustedClientRequestBody();
            inValue.Body.accessKey = accessKey;
            inValue.Body.loginContextId = loginContextId;
            return ((AuthLib.TaraWS3.TaraWS3Soap)(this)).BeginEnableTrustedClient(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AuthLib.TaraWS3.EnableTrustedClientResponse AuthLib.TaraWS3.TaraWS3Soap.EndEnableTrustedClient(System.IAsyncResult result) {
            return base.Channel.EndEnableTrustedClient(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnableTrustedClient(System.IAsyncResult result) {
            AuthLib.TaraWS3.EnableTrustedClientResponse retVal = ((AuthLib.TaraWS3.TaraWS3Soap)(this)).EndEnableTrustedClient(result);
        }
        
        private System.IAsyncResult OnBeginEnableTrustedClient(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string accessKey = ((string)(inValues[0]));
            string loginContextId = ((string)(inValues[1]));
            return this.BeginEnableTrustedClient(accessKey, loginContextId, callback, asyncState);
        }
        
        private object[] OnEndEnableTrustedClient(System.IAsyncResult result) {
            this.EndEnableTrustedClient(result);
            return null;
        }
        
        private void OnEnableTrustedClientCompleted(object state) {
            if ((this.EnableTrustedClientCompleted != null)) {
                System.ServiceModel.ClientBase<TaraWS3Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TaraWS3Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.EnableTrustedClientCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void EnableTrustedClientAsync(string accessKey, string loginContextId) {
            this.EnableTrustedClientAsync(accessKey, loginContextId, null);
        }
        
        public void EnableTrustedClientAsync(string accessKey, string loginContextId, object userState) {
            if ((this.onBeginEnableTrustedClientDelegate == null)) {
                this.onBeginEnableTrustedClientDelegate = new System.ServiceModel.ClientBase<TaraWS3Soap>.BeginOperationDelegate(this.OnBeginEnableTrustedClient);
            }
            if ((this.onEndEnableTrustedClientDelegate == null)) {
                this.onEndEnableTrustedClientDelegate = new System.ServiceModel.ClientBase<TaraWS3Soap>.EndOperationDelegate(this.OnEndEnableTrustedClient);
            }
            if ((this.onEnableTrustedClientCompletedDelegate == null)) {
                this.onEnableTrustedClientCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableTrustedClientCompleted);
            }
            base.InvokeAsync(this.onBeginEnableTrustedClientDelegate, new object[] {
                        accessKey,
                        loginContextId}, this.onEndEnableTrustedClientDelegate, this.onEnableTrustedClientCompletedDelegate, userState);
        }
    }
}
#pragma warning restore 1591
