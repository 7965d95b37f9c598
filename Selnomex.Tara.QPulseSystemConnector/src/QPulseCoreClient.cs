/*
 * Builds a client for the Core.svc SOAP endpoint beneath a given base address and keeps a
 * caller-supplied sync policy for later calls. When no binding is passed, the constructor chooses
 * transport security for https addresses and none for any other scheme.
 */
using Polly;
using Selnomex.Tara.QPulseSystemConnector.QPulseWS;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selnomex.Tara.QPulseSystemConnector
{
    public class QPulseCoreClient : CoreClient, IQPulseCore
    {
        private readonly ISyncPolicy _policy;

        /// <summary>
        /// Trailing slashes are trimmed before "/Core.svc" is appended, so the endpoint never gets
        /// a doubled slash.
        /// </summary>
        public QPulseCoreClient(string endpointBaseAddress, ISyncPolicy policy, HttpBindingBase binding = null)
            : base(binding ?? new System.ServiceModel.BasicHttpBinding(endpointBaseAddress.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None), new EndpointAddress($"{endpointBaseAddress.TrimEnd('/')}/Core.svc"))
        {
            _policy = policy;
        }

        /// <summary>
        /// Only GetPeople runs under the policy, so retries or other handling apply to this call
        /// alone.
        /// </summary>
        public User[] GetPeopleWithPolicy(string token, bool showUsersOnly, bool showArchived)
        {
            return _policy.Execute(() => GetPeople(token, showUsersOnly, showArchived));
        }
    }
}
