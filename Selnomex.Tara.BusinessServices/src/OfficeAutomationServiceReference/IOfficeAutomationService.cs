namespace Selnomex.Tara.BusinessServices.OfficeAutomationServiceReference {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.selnomex.com/SelleTraOfficeService", ConfigurationName="OfficeAutomationServiceReference.IOfficeAutomationService")]
    public interface IOfficeAutomationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/PerformConv" +
            "ersion", ReplyAction="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/PerformCo" +
            "nversionResponse")]
        Selnomex.Tara.BusinessServices.OfficeAutomationServiceReference.OfficeAutomationReponse PerformConversion(Selnomex.Tara.BusinessServices.OfficeAutomationServiceReference.OfficeAutomationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/PerformConv" +
            "ersion", ReplyAction="http://www.selnomex.com/SelleTraOfficeService/IOfficeAutomationService/PerformCo" +
            "nversionResponse")]
        System.Threading.Tasks.Task<Selnomex.Tara.BusinessServices.OfficeAutomationServiceReference.OfficeAutomationReponse> PerformConversionAsync(Selnomex.Tara.BusinessServices.OfficeAutomationServiceReference.OfficeAutomationRequest request);
    }
}
