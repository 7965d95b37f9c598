namespace Selnomex.Tara.OfficeService.SelfTestServiceReference {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="OfficeAutomationRequest", WrapperNamespace="http://www.selnomex.com/SelleTraOfficeService", IsWrapped=true)]
    public partial class OfficeAutomationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=0)]
        public string ConversionType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=1)]
        public System.Xml.Linq.XElement ConversionOptions;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=2)]
        public Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] InputFiles;
        
        public OfficeAutomationRequest() {
        }
        
        public OfficeAutomationRequest(string ConversionType, System.Xml.Linq.XElement ConversionOptions, Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] InputFiles) {
            this.ConversionType = ConversionType;
            this.ConversionOptions = ConversionOptions;
            this.InputFiles = InputFiles;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="OfficeAutomationReponse", WrapperNamespace="http://www.selnomex.com/SelleTraOfficeService", IsWrapped=true)]
    public partial class OfficeAutomationReponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=0)]
        public bool Success;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=1)]
        public string Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=2)]
        public Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] OutputFiles;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=3)]
        public Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] SubFiles;
        
        public OfficeAutomationReponse() {
        }
        
        public OfficeAutomationReponse(bool Success, string Message, Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] OutputFiles, Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] SubFiles) {
            this.Success = Success;
            this.Message = Message;
            this.OutputFiles = OutputFiles;
            this.SubFiles = SubFiles;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", ConfigurationName="SelfTestServiceReference.IOfficeAutomationService")]
    public interface IOfficeAutomationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/Perfor" +
            "mConversion", ReplyAction="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/Perfor" +
            "mConversionResponse")]
        OfficeAutomationReponse PerformConversion(OfficeAutomationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/Perfor" +
            "mConversion", ReplyAction="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/Perfor" +
            "mConversionResponse")]
        System.Threading.Tasks.Task<OfficeAutomationReponse> PerformConversionAsync(OfficeAutomationRequest request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class OfficeAutomationServiceClient : System.ServiceModel.ClientBase<IOfficeAutomationService>, IOfficeAutomationService {
        
        public OfficeAutomationServiceClient() {
        }
        
        public OfficeAutomationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public OfficeAutomationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OfficeAutomationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OfficeAutomationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OfficeAutomationReponse IOfficeAutomationService.PerformConversion(OfficeAutomationRequest request) {
            return base.Channel.PerformConversion(request);
        }
        
        public bool PerformConversion(string ConversionType, System.Xml.Linq.XElement ConversionOptions, Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] InputFiles, out string Message, out Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] OutputFiles, out Selnomex.Tara.OfficeServiceCore.Service.FileDataContract[] SubFiles) {
            OfficeAutomationRequest inValue = new OfficeAutomationRequest();
            inValue.ConversionType = ConversionType;
            inValue.ConversionOptions = ConversionOptions;
            inValue.InputFiles = InputFiles;
            OfficeAutomationReponse retVal = ((IOfficeAutomationService)(this)).PerformConversion(inValue);
            Message = retVal.Message;
            OutputFiles = retVal.OutputFiles;
            SubFiles = retVal.SubFiles;
            return retVal.Success;
        }
        
        public System.Threading.Tasks.Task<OfficeAutomationReponse> PerformConversionAsync(OfficeAutomationRequest request) {
            return base.Channel.PerformConversionAsync(request);
        }
    }
}
