using System.ServiceModel;

namespace AuthLib.TaraWS3
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://selnomex.com/tara/taraws3", ConfigurationName = "TaraWS3.TaraWS3Soap")]
    public interface TaraWS3Soap
    {
        [OperationContract(Action="http://selnomex.com/tara/taraws3/Impersonate", ReplyAction="*")]
        ImpersonateResponse Impersonate(ImpersonateRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://selnomex.com/tara/taraws3/Impersonate", ReplyAction="*")]
        System.IAsyncResult BeginImpersonate(ImpersonateRequest request, System.AsyncCallback callback, object asyncState);
        
        ImpersonateResponse EndImpersonate(System.IAsyncResult result);
        
        [OperationContract(Action="http://selnomex.com/tara/taraws3/Impersonate1", ReplyAction="*")]
        Impersonate1Response Impersonate1(Impersonate1Request request);
        
        [OperationContract(AsyncPattern=true, Action="http://selnomex.com/tara/taraws3/Impersonate1", ReplyAction="*")]
        System.IAsyncResult BeginImpersonate1(Impersonate1Request request, System.AsyncCallback callback, object asyncState);
        
        Impersonate1Response EndImpersonate1(System.IAsyncResult result);
        
        [OperationContract(Action="http://selnomex.com/tara/taraws3/EnableTrustedClient", ReplyAction="*")]
        EnableTrustedClientResponse EnableTrustedClient(EnableTrustedClientRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://selnomex.com/tara/taraws3/EnableTrustedClient", ReplyAction="*")]
        System.IAsyncResult BeginEnableTrustedClient(EnableTrustedClientRequest request, System.AsyncCallback callback, object asyncState);
        
        EnableTrustedClientResponse EndEnableTrustedClient(System.IAsyncResult result);
    }
}
