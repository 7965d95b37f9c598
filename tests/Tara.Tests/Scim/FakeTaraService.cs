using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using AuthLib;
using SCIM.Config;
using Xunit;

namespace Tara.Tests.Scim
{
    /// <summary>
    /// A TaraWS / TaraWS3 SOAP endpoint on 127.0.0.1 for the SCIM and AuthLib tests. Each answer is
    /// the inner XML of the operation's response element; every call is recorded with its body.
    /// The SOAP clients are built once per process, so all tests share this one endpoint.
    /// </summary>
    public sealed class FakeTaraService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public FakeTaraService()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();

            Url = "http://127.0.0.1:" + port + "/Services/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);

            AuthConfig.WebServiceUrl = ScimConfig.WebserviceUrl = Url + "TaraWS.asmx";
            AuthConfig.ImpersonationUrl = Url + "TaraWS3.asmx";
            AuthConfig.MaxReceivedMessageSize = ScimConfig.MaxReceivedMessageSize = 1 << 20;
            ScimConfig.ScimExtSource = "SCIM";
            ScimConfig.ScimHomeWorkgroupId = 1;
            ScimConfig.ScimParentGroupId = 2;
        }

        public string Url { get; }

        public Dictionary<string, string> Answers { get; } = new Dictionary<string, string>();

        public List<KeyValuePair<string, string>> Calls { get; } = new List<KeyValuePair<string, string>>();

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }

            var op = context.Request.Headers["SOAPAction"].Trim('"');
            var ns = op.Substring(0, op.LastIndexOf('/'));
            op = op.Substring(op.LastIndexOf('/') + 1);
            lock (Calls)
                Calls.Add(new KeyValuePair<string, string>(op, new StreamReader(context.Request.InputStream).ReadToEnd()));

            var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                      $"<{op}Response xmlns=\"{ns}\">{(Answers.TryGetValue(op, out var inner) ? inner : "")}</{op}Response></soap:Body></soap:Envelope>";
            var bytes = Encoding.UTF8.GetBytes(xml);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    [CollectionDefinition("Scim")]
    public class ScimCollection : ICollectionFixture<FakeTaraService>
    {
    }
}
