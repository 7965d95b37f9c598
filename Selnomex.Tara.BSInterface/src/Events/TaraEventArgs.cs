/*
 * Event data that names the event, fixed when the object is constructed, with an optional login
 * context that can be set afterwards.
 */
using System;

namespace Selnomex.Tara.BSInterface.Events
{
    public class TaraEventArgs : EventArgs
    {
        public TaraEventArgs(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; }
        public LoginContext LoginContext { get; set; }
    }
}
