// Stand-in for System.Web.Http.SelfHost.HttpSelfHostConfiguration (System.Web.Http.SelfHost 5.x):
// the Web API configuration of a self-hosted server, with the base address it listens on.
using System;
using System.Web.Http.Routing;

namespace System.Web.Http.SelfHost
{
    public class HttpSelfHostConfiguration : HttpConfiguration
    {
        public HttpSelfHostConfiguration(string baseAddress)
            : this(new Uri(baseAddress, UriKind.Absolute))
        {
        }

        public HttpSelfHostConfiguration(Uri baseAddress)
            : base(new HttpRouteCollection(baseAddress.AbsolutePath))
        {
            BaseAddress = baseAddress;
        }

        public Uri BaseAddress { get; }
    }
}
