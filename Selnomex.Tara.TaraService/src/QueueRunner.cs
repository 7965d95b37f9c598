using System;
using System.Reflection;
using System.Threading;
using log4net;

namespace Selnomex.Tara.TaraService
{
    /// <summary>
    /// Runs the queue on a thread of its own: one pass at start, then a pass whenever Poke wakes it
    /// and at the latest after the poll interval, for entries that fall due without a poke. A
    /// failed pass is logged and the next one runs as usual.
    /// </summary>
    public class QueueRunner
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Action _processQueue;
        private readonly TimeSpan _pollInterval;
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private volatile bool _stopping;
        private Thread _thread;

        public QueueRunner(Action processQueue, TimeSpan pollInterval)
        {
            _processQueue = processQueue;
            _pollInterval = pollInterval;
        }

        public void Start()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "QueueRunner" };
            _thread.Start();
        }

        /// <summary>
        /// Pokes during a pass are kept, so the pass after it sees entries queued meanwhile.
        /// </summary>
        public void Poke()
        {
            _wake.Set();
        }

        /// <summary>
        /// Waits for the pass under way to end.
        /// </summary>
        public void Stop()
        {
            _stopping = true;
            _wake.Set();
            _thread?.Join();
        }

        private void Run()
        {
            while (!_stopping)
            {
                try
                {
                    _processQueue();
                }
                catch (Exception ex)
                {
                    Log.Error("Queue pass failed", ex);
                }
                _wake.WaitOne(_pollInterval);
            }
        }
    }
}
