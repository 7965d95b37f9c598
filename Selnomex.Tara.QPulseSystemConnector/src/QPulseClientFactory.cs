/*
 * Creates the QPulse core and document SOAP clients from an endpoint address, a WCF binding and a
 * Polly sync policy. Both methods pass their arguments through unchanged, though the client
 * constructors take the policy before the binding.
 */
using Polly;
using Selnomex.Tara.QPulseSystemConnector.QPulseDocWS;
using Selnomex.Tara.QPulseSystemConnector.QPulseWS;
using System.ServiceModel;

namespace Selnomex.Tara.QPulseSystemConnector
{
    public class QPulseClientFactory : IQPulseClientFactory
    {
        public IQPulseCore CreateCoreClient(string endpointBaseAddress, HttpBindingBase binding, ISyncPolicy policy)
        {
            return new QPulseCoreClient(endpointBaseAddress, policy, binding);
        }

        public IQPulseDocument CreateDocumentClient(string endpointBaseAddress, HttpBindingBase binding, ISyncPolicy policy)
        {
            return new QPulseDocumentClient(endpointBaseAddress, policy, binding);
        }
    }

}
