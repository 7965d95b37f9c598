using System;
using System.Diagnostics.CodeAnalysis;

namespace Selnomex.Tara.OfficeServiceCore.Configuration
{
    /// <summary>
    /// Addresses for the HTTP and net.tcp service hosts.
    /// </summary>
    public class WcfHostConfig
    {
        public Uri HttpServiceHostUrl { get; private set; }
        public Uri NetTcpServiceHostUrl { get; private set; }

        [ExcludeFromCodeCoverage]
        public WcfHostConfig(Uri httpUrl, Uri netTcpUrl)
        {
            HttpServiceHostUrl = httpUrl;
            NetTcpServiceHostUrl = netTcpUrl;
        }
    }
}
