/*
 * Hosts a local HTTP server that sends every request path to SelfHostController.Get and passes the
 * physical root as a route default. The port is either the given one or one the OS hands out. The
 * server is built in the constructor but only listens once Start is called, and Dispose shuts it
 * down.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.SelfHost;

using log4net;

using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.ServerJsRunner.SelfHost
{
    public class SelfHostInstance : ISelfHostInstance, IDisposable
    {
        public string HostPhysicalRoot { get; }
        public string Port { get; }
        public string HostUrl { get; }

        private HttpSelfHostServer HostServer { get; }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SelfHostInstance(string physicalRoot, string specificPort = null)
        {
            HostPhysicalRoot = physicalRoot;
            Port = specificPort ?? SearchFreePort().ToString();
            HostUrl = "http://localhost:" + Port;

            var config = new HttpSelfHostConfiguration(HostUrl);
            // The catch-all {*url} pattern routes every path to the same action, and the root
            // default is how the controller learns which folder to serve.
            config.Routes.MapHttpRoute("default", "{*url}", new
            {
                controller = "SelfHost",
                action = "Get",
                root = HostPhysicalRoot
            });

            HostServer = new HttpSelfHostServer(config);
        }

        public void Start()
        {
            Log.Info("Starting self hosted web instance: URL= " + HostUrl);
            HostServer.OpenAsync().Wait();
            Log.Info("Started self hosted web instance: URL= " + HostUrl);
        }

        // https://stackoverflow.com/questions/138043/find-the-next-tcp-port-in-net
        private int SearchFreePort()
        {
            // Binding to port 0 lets the OS pick an unused loopback port, which is read back from
            // LocalEndpoint before the listener stops.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            HostServer.Dispose();
        }
    }
}
