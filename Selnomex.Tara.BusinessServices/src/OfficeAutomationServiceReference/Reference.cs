namespace Selnomex.Tara.BusinessServices.OfficeAutomationServiceReference {
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Threading.Tasks;
    using System;
    using Selnomex.Tara.OfficeServiceCore.Service;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="OfficeAutomationRequest", WrapperNamespace="http://www.selnomex.com/SelleTraOfficeService", IsWrapped=true)]
    public partial class OfficeAutomationRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=0)]
        public string ConversionType;
        
        [MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=1)]
        public System.Xml.Linq.XElement ConversionOptions;
        
        [MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=2)]
        public FileDataContract[] InputFiles;
        
        public OfficeAutomationRequest() {
        }
        
        public OfficeAutomationRequest(string ConversionType, System.Xml.Linq.XElement ConversionOptions, FileDataContract[] InputFiles) {
            this.ConversionType = ConversionType;
            this.ConversionOptions = ConversionOptions;
            this.InputFiles = InputFiles;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="OfficeAutomationReponse", WrapperNamespace="http://www.selnomex.com/SelleTraOfficeService", IsWrapped=true)]
    public partial class OfficeAutomationReponse {
        
        [MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=0)]
        public bool Success;
        
        [MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=1)]
        public string Message;
        
        [MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=2)]
        public FileDataContract[] OutputFiles;
        
        [MessageBodyMemberAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", Order=3)]
        public FileDataContract[] SubFiles;
        
        public OfficeAutomationReponse() {
        }
        
        public OfficeAutomationReponse(bool Success, string Message, FileDataContract[] OutputFiles, FileDataContract[] SubFiles) {
            this.Success = Success;
            this.Message = Message;
            this.OutputFiles = OutputFiles;
            this.SubFiles = SubFiles;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", ConfigurationName="OfficeAutomationServiceReference.IOfficeAutomationService")]
    public interface IOfficeAutomationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/PerformConv" +
            "ersion", ReplyAction="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/PerformCo" +
            "nversionResponse")]
        OfficeAutomationReponse PerformConversion(OfficeAutomationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/PerformConv" +
            "ersion", ReplyAction="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/PerformCo" +
            "nversionResponse")]
        System.Threading.Tasks.Task<OfficeAutomationReponse> PerformConversionAsync(OfficeAutomationRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IOfficeAutomationServiceChannel : IOfficeAutomationService, System.ServiceModel.IClientChannel {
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

        public bool PerformConversion(string ConversionType, System.Xml.Linq.XElement ConversionOptions, FileDataContract[] InputFiles, out string Message, out FileDataContract[] OutputFiles, out FileDataContract[] SubFiles) {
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

        public Task<OfficeAutomationReponse> PerformConversionAsync(OfficeAutomationRequest request) {
            return base.Channel.PerformConversionAsync(request);
        }
    }
}
