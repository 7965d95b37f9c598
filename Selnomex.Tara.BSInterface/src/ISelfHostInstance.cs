/*
 * Self-hosted server exposing its root, port and URL. Start runs it, and callers release it
 * through IDisposable.
 */
using System;

namespace Selnomex.Tara.BSInterface
{
    public interface ISelfHostInstance : IDisposable
    {
        string HostPhysicalRoot { get; }
        string Port { get; }
        string HostUrl { get; }
        void Start();
    }
}
