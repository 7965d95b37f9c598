/*
 * Abstracts HTTP sending, so that a factory builds clients from a base-address string and callers
 * send request messages asynchronously.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Selnomex.Tara.QPulseSystemConnector
{
	public interface IHttpClient
	{
		Uri BaseAddress { get; set; }
		Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);
	}

	public interface IHttpClientFactory
	{
		IHttpClient Create(string baseAddress);
	}
}
