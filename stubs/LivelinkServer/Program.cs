// Stand-in for an OpenText Livelink server's Content Web Services endpoints (Authentication,
// MemberService, DocumentManagement; SOAP 1.1 over HTTP) as the Livelink connector calls them.
// Usage: mono LivelinkServer.exe <port> <data folder> [seed file]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace LivelinkServer
{
    /// <summary>A SOAP fault answered with HTTP 500, e.g. "Core.LoginFailed".</summary>
    public class SoapFault : Exception
    {
        public readonly string Code;

        public SoapFault(string code, string message) : base(message)
        {
            Code = code;
        }
    }

    public static class Program
    {
        public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Api = "urn:api.ecm.opentext.com";

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: LivelinkServer.exe <port> <data folder> [seed file]");
                return 2;
            }

            string seed = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.xml");
            var services = new Services(new Store(args[1], seed));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("Livelink CWS stand-in on http://127.0.0.1:" + args[0] + "/cws/ (data " + Path.GetFullPath(args[1]) + ")");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Handle(services, context));
            }
        }

        private static void Handle(Services services, HttpListenerContext context)
        {
            XElement reply;
            int status = 200;
            string op = "?";
            try
            {
                if (context.Request.HttpMethod != "POST")
                    throw new SoapFault("Client", "Only SOAP POST requests are served");

                XDocument envelope = XDocument.Load(context.Request.InputStream);
                XElement header = envelope.Root.Element(Soap + "Header");
                XElement operation = envelope.Root.Element(Soap + "Body").Elements().First();
                op = operation.Name.LocalName;
                string token = header?.Element(Api + "OTAuthentication")?.Element(Api + "AuthenticationToken")?.Value;
                reply = services.Dispatch(operation, token, out string replyToken);
                reply = Envelope(replyToken, reply);
            }
            catch (SoapFault fault)
            {
                status = 500;
                reply = Envelope(null, new XElement(Soap + "Fault",
                    new XElement("faultcode", "s:Client"),
                    new XElement("faultstring", fault.Code + ": " + fault.Message)));
            }
            catch (Exception ex)
            {
                status = 500;
                reply = Envelope(null, new XElement(Soap + "Fault",
                    new XElement("faultcode", "s:Server"),
                    new XElement("faultstring", ex.GetType().Name + ": " + ex.Message)));
            }

            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + op + " -> " + status);
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Every answer to a call made with a token carries the token back in the OTAuthentication
        /// header, as Content Web Services do.
        /// </summary>
        private static XElement Envelope(string token, XElement body)
        {
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                token == null ? null : new XElement(Soap + "Header",
                    new XElement(Api + "OTAuthentication", new XElement(Api + "AuthenticationToken", token))),
                new XElement(Soap + "Body", body));
        }
    }
}
