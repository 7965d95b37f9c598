/*
 * Times a block of work and logs a BEGIN line, then an END line with the elapsed milliseconds, at
 * Info level through StartNewInfo or at Debug level through StartNew. Because Dispose calls Done,
 * wrapping the work in a using block produces the END line automatically.
 */
using System;
using System.Diagnostics;
using log4net;

namespace Selnomex.Tara.BusinessServices.Find
{
    public class Profiler : IDisposable
    {
        private readonly string _message;
        private readonly Stopwatch _stopwatch;
        private readonly Action<string> _doLog;

        public static Profiler StartNewInfo(ILog log, string message)
        {
            return new Profiler(log, message, true);
        }

        public static Profiler StartNew(ILog log, string message)
        {
            return new Profiler(log, message);
        }

        private Profiler(ILog log, string message, bool isInfo = false)
        {
            // The level is fixed here, so both lines of one profiler always use the same level.
            _doLog = isInfo ? (Action<string>)log.Info : log.Debug;

            _message = message;
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
            _doLog(_message + " BEGIN");
        }

        /// <summary>
        /// Calling Done and then Dispose logs END twice. The duration is the same both times
        /// because the stopwatch has already stopped.
        /// </summary>
        public void Done()
        {
            _stopwatch.Stop();
            _doLog($"{_message} END, duration: {_stopwatch.ElapsedMilliseconds} ms");
        }

        public void Dispose()
        {
            Done();
        }
    }
}
