/*
 * Event wiring contract: register sources, raise events, and store or fetch one handler delegate
 * per event name.
 */
using System;

namespace Selnomex.Tara.BSInterface.Events
{
    public interface Events
    {
        void AddEventSource(object eventSource);
        void RaiseEvent(object Sender, TaraEventArgs EventArgs);
        void SetHandler(string EventName, MulticastDelegate handler);
        MulticastDelegate GetHandler(string EventName);
    }
}
