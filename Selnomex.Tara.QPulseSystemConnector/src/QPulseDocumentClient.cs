/*
 * Builds a client for the Document.svc SOAP endpoint beneath a base address, choosing transport
 * security for https addresses when no binding is passed.
 */
using Polly;
using Selnomex.Tara.QPulseSystemConnector.QPulseDocWS;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selnomex.Tara.QPulseSystemConnector
{
    public class QPulseDocumentClient : DocumentClient, IQPulseDocument
    {
        /// <summary>
        /// The scheme check ignores case, so an address beginning "HTTPS" still gets transport
        /// security.
        /// </summary>
        public QPulseDocumentClient(string endpointBaseAddress, ISyncPolicy policy, HttpBindingBase binding = null)
            : base(binding ?? new System.ServiceModel.BasicHttpBinding(endpointBaseAddress.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None), new EndpointAddress($"{endpointBaseAddress.TrimEnd('/')}/Document.svc"))
        {
        }
    }
}
