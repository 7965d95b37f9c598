/*
 * Hands out IHttpClient instances cached per base address string in a process-wide static
 * dictionary, so every Create call with the same string gets the stored adapter. The adapter is an
 * HttpClient whose interface members forward to the inherited BaseAddress and SendAsync.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;

namespace Selnomex.Tara.QPulseSystemConnector
{
    /// <summary>
    /// Wrapper around Microsoft.Net.Http to make it easy to mock HttpClient
    /// </summary>
    public class HttpClientFactory : IHttpClientFactory
    {
        private static readonly ConcurrentDictionary<string, IHttpClient> HttpClients =
            new ConcurrentDictionary<string, IHttpClient>();

        public IHttpClient Create(string baseAddress)
        {
            // new Uri throws for a relative or malformed address, and in that case nothing is
            // cached for that string.
            return HttpClients.GetOrAdd(baseAddress, x => new HttpClientAdapter { BaseAddress = new Uri(x) });
        }
    }

    /// <summary>
    /// Adapter around HttpClient
    /// </summary>
    public class HttpClientAdapter : HttpClient, IHttpClient
    {
        Uri IHttpClient.BaseAddress
        {
            get => BaseAddress;
            set => BaseAddress = value;
        }

        Task<HttpResponseMessage> IHttpClient.SendAsync(HttpRequestMessage request)
        {
            return SendAsync(request);
        }
    }
}
