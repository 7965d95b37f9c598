using System.ServiceModel;
using Polly;
using Selnomex.Tara.QPulseSystemConnector.QPulseDocWS;
using Selnomex.Tara.QPulseSystemConnector.QPulseWS;

namespace Selnomex.Tara.QPulseSystemConnector
{
	/// <summary>
	/// Implementations return disposable clients; callers own them and should dispose after use.
	/// The policy wraps each synchronous service call, so retries apply per operation rather than
	/// per client.
	/// </summary>
	public interface IQPulseClientFactory
	{
		/// <summary>
		/// Dependency Injection friendly way to create a QPulse Core (QPulseWS) client
		/// instance configured for the appropriate endpoint address, binding and policy
		/// for the environment
		/// </summary>
		IQPulseCore CreateCoreClient(string endpointBaseAddress, HttpBindingBase binding, ISyncPolicy policy);

		/// <summary>
		/// Dependency Injection friendly way to create a QPulse Document (QPulseDocWS) client
		/// instance configured for the appropriate endpoint address, binding and policy
		/// for the environment
		/// </summary>
		IQPulseDocument CreateDocumentClient(string endpointBaseAddress, HttpBindingBase binding, ISyncPolicy policy);
	}
}
