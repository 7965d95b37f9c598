using System;
using System.Diagnostics;
using System.Reflection;
using log4net;

namespace Selnomex.Tara.OfficeServiceCore
{
    /// <summary>
    /// Writes notices an administrator must see to the Windows application event log, and to the
    /// log file as well.
    /// </summary>
    public static class EventLogger
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string EventSource = "SelnoMex OfficeService";

        public static void LogEvent(string message, EventLogEntryType entryType)
        {
            Log.Warn(entryType + ": " + message);
            try
            {
                // Creating the source needs administrator rights; without them the notice stays in
                // the log file only.
                if (!EventLog.SourceExists(EventSource))
                {
                    EventLog.CreateEventSource(EventSource, "Application");
                }
                EventLog.WriteEntry(EventSource, message, entryType);
            }
            catch (Exception ex)
            {
                Log.Warn("could not write to the event log", ex);
            }
        }
    }
}
