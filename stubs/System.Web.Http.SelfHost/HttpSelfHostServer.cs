// Stand-in for System.Web.Http.SelfHost.HttpSelfHostServer (System.Web.Http.SelfHost 5.x):
// an HttpListener on the configured base address; each request is handed as an HttpRequestMessage
// through the Web API pipeline (System.Web.Http.HttpServer) and the response is written back.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Web.Http.SelfHost
{
    /// <summary>
    /// The library's server takes requests through a WCF channel listener and applies the
    /// configuration's binding settings, such as the largest message it accepts. This stub has none
    /// of those settings and passes each HttpListener request straight into the pipeline.
    /// </summary>
    public class HttpSelfHostServer : HttpServer
    {
        private readonly HttpSelfHostConfiguration _configuration;
        private readonly HttpListener _listener = new HttpListener();
        private readonly CancellationTokenSource _stopping = new CancellationTokenSource();
        private Task _acceptLoop;

        public HttpSelfHostServer(HttpSelfHostConfiguration configuration)
            : base(configuration)
        {
            _configuration = configuration;
        }

        public Task OpenAsync()
        {
            var prefix = _configuration.BaseAddress.GetLeftPart(UriPartial.Path);
            _listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            _listener.Start();
            _acceptLoop = Task.Run(AcceptLoop);
            return Task.FromResult(true);
        }

        public async Task CloseAsync()
        {
            if (!_listener.IsListening)
            {
                return;
            }
            _stopping.Cancel();
            _listener.Stop();
            try
            {
                await _acceptLoop.ConfigureAwait(false);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private async Task AcceptLoop()
        {
            while (!_stopping.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (_stopping.IsCancellationRequested)
                {
                    return;
                }
                var unused = Task.Run(() => ProcessRequest(context));
            }
        }

        private async Task ProcessRequest(HttpListenerContext context)
        {
            var listenerResponse = context.Response;
            try
            {
                using (var request = ToRequestMessage(context.Request))
                using (var invoker = new HttpMessageInvoker(this, false))
                using (var response = await invoker.SendAsync(request, _stopping.Token).ConfigureAwait(false))
                {
                    await WriteResponse(response, listenerResponse).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                try
                {
                    listenerResponse.StatusCode = (int)HttpStatusCode.InternalServerError;
                }
                catch (InvalidOperationException)
                {
                    // headers already sent
                }
            }
            finally
            {
                listenerResponse.Close();
            }
        }

        private static HttpRequestMessage ToRequestMessage(HttpListenerRequest listenerRequest)
        {
            var request = new HttpRequestMessage(new HttpMethod(listenerRequest.HttpMethod), listenerRequest.Url);
            if (listenerRequest.HasEntityBody)
            {
                request.Content = new StreamContent(listenerRequest.InputStream);
            }
            foreach (var name in listenerRequest.Headers.AllKeys)
            {
                var values = listenerRequest.Headers.GetValues(name);
                if (!request.Headers.TryAddWithoutValidation(name, values) && request.Content != null)
                {
                    request.Content.Headers.TryAddWithoutValidation(name, values);
                }
            }
            return request;
        }

        private static async Task WriteResponse(HttpResponseMessage response, HttpListenerResponse listenerResponse)
        {
            listenerResponse.StatusCode = (int)response.StatusCode;
            if (response.ReasonPhrase != null)
            {
                listenerResponse.StatusDescription = response.ReasonPhrase;
            }
            var headers = response.Content == null
                ? response.Headers
                : response.Headers.Concat(response.Content.Headers);
            foreach (var header in headers)
            {
                if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
                    || header.Key.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                foreach (var value in header.Value)
                {
                    listenerResponse.Headers.Add(header.Key, value);
                }
            }
            if (response.Content == null)
            {
                listenerResponse.ContentLength64 = 0;
                return;
            }
            var length = response.Content.Headers.ContentLength;
            if (length.HasValue)
            {
                listenerResponse.ContentLength64 = length.Value;
            }
            else
            {
                listenerResponse.SendChunked = true;
            }
            await response.Content.CopyToAsync(listenerResponse.OutputStream).ConfigureAwait(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseAsync().Wait();
                _listener.Close();
                _stopping.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
