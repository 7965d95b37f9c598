using System.ServiceModel;
using System.Xml.Linq;
using Selnomex.Tara.OfficeServiceCore.Configuration;

namespace Selnomex.Tara.OfficeServiceCore.Service
{
    /// <summary>
    /// The WCF contract of the office service; the generated clients in the business services and
    /// the office service's self test call it under the same names and namespace.
    /// </summary>
    [ServiceContract(Namespace = OfficeServiceConfigurations.ContractNamespace)]
    public interface IOfficeAutomationService
    {
        [OperationContract]
        OfficeAutomationReponse PerformConversion(OfficeAutomationRequest request);
    }

    [MessageContract(WrapperName = "OfficeAutomationRequest", WrapperNamespace = OfficeServiceConfigurations.ContractNamespace, IsWrapped = true)]
    public class OfficeAutomationRequest
    {
        [MessageBodyMember(Namespace = OfficeServiceConfigurations.ContractNamespace, Order = 0)]
        public string ConversionType;

        [MessageBodyMember(Namespace = OfficeServiceConfigurations.ContractNamespace, Order = 1)]
        public XElement ConversionOptions;

        [MessageBodyMember(Namespace = OfficeServiceConfigurations.ContractNamespace, Order = 2)]
        public FileDataContract[] InputFiles;
    }

    /// <summary>
    /// OutputFiles are the files the converter returned; SubFiles are the other files it left in
    /// the working folder (for example the pictures of an HTML save).
    /// </summary>
    [MessageContract(WrapperName = "OfficeAutomationReponse", WrapperNamespace = OfficeServiceConfigurations.ContractNamespace, IsWrapped = true)]
    public class OfficeAutomationReponse
    {
        [MessageBodyMember(Namespace = OfficeServiceConfigurations.ContractNamespace, Order = 0)]
        public bool Success;

        [MessageBodyMember(Namespace = OfficeServiceConfigurations.ContractNamespace, Order = 1)]
        public string Message;

        [MessageBodyMember(Namespace = OfficeServiceConfigurations.ContractNamespace, Order = 2)]
        public FileDataContract[] OutputFiles;

        [MessageBodyMember(Namespace = OfficeServiceConfigurations.ContractNamespace, Order = 3)]
        public FileDataContract[] SubFiles;
    }
}
