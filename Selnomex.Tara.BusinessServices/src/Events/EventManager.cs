/*
 * Loads event handler plug-ins named in an XML config file and hands them the objects that raise
 * events. It also sends named events to delegate chains kept in a table keyed by event name. The
 * handler list is filled only in the constructor, so AddEventSource reaches only handlers loaded
 * there. GetHandler and SetHandler read and replace table entries, and RaiseEvent calls every
 * delegate chained under the event's name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Runtime.Remoting;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.Events;

namespace Selnomex.Tara.BusinessServices.Events
{
    public class EventManager
    {
        /// <summary>
        /// Filled once by the constructor, and left empty when configFile is null.
        /// </summary>
        private readonly List<IEventHandler> _handlers = new List<IEventHandler>();

        public Dictionary<string, MulticastDelegate> EventTable;
        
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public EventManager(string configFile)
        {
            EventTable = new Dictionary<string, MulticastDelegate>();

            if (configFile != null) // abandon loading if config file is not set
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(configFile);
                // Takes the class attribute of every eventHandler element directly under the root,
                // whatever the root is named.
                XmlNodeList nodes = doc.SelectNodes("/*/eventHandler/@class");
                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        string[] toks = node.Value.Split(':');

                        // The value must be "assembly:class" with exactly one colon; anything else
                        // stops loading with a TaraException.
                        if (toks.Length != 2)
                        {
                            throw new TaraException("event handler class name not properly formed: " + node.Value);
                        }

                        string assemblyName = toks[0];
                        string className = toks[1];

                        Log.Info(string.Format("Loading class {0} from assembly {1}.", className, assemblyName));

                        ObjectHandle ojbectHandle = Activator.CreateInstance(assemblyName, className);

                        // A created type that does not implement IEventHandler fails this cast.
                        _handlers.Add((IEventHandler) ojbectHandle.Unwrap());
                    }
                }
            }
        }


        public void AddEventSource(Object eventSource)
        {
            foreach (IEventHandler handler in _handlers)
            {
                handler.AddEventSource(eventSource);
            }
        }


        /// <summary>
        /// Returns null both for a key just added here and for one stored as null.
        /// </summary>
        public MulticastDelegate GetHandler(string key)
        {
            // Add key when it does not exist in the dictionary 
            // for the case when no plug-ins subscribe the event.
            if (!EventTable.ContainsKey(key))
                EventTable.Add(key, null);

            return EventTable[key];
        }


        public void SetHandler(string key, MulticastDelegate handler)
        {
            EventTable[key] = handler;
        }


        public void RaiseEvent(Object sender, TaraEventArgs args)
        {
            // Ignore the event if no subscriber.
            if (!EventTable.ContainsKey(args.EventName))
                return;
            MulticastDelegate multicastHandler = EventTable[args.EventName];

            // Ignore the event if no subscriber.
            if (multicastHandler == null) return;

            foreach (Delegate handler in multicastHandler.GetInvocationList())
            {
                // Delegates run through reflection in chain order with (sender, args); an
                // exception from one arrives wrapped in TargetInvocationException and the rest are
                // skipped.
                handler.Method.Invoke(handler.Target, new Object[] {sender, args});
            }
        }
    }
}
