/*
 * Provides an "indent" log4net pattern that writes one space per stack frame beyond a baseline
 * depth kept for each thread. TaraPatternLayout registers the converter. Each conversion compares
 * the current frame count with that thread's baseline, which a dictionary keyed by managed thread
 * id holds.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using log4net.Layout;
using log4net.Util;

namespace Selnomex.Tara.Common.Log4net
{
    class TaraPatternConverter : PatternConverter
    {
        private readonly Dictionary<int, int> _offsetsByThread = new Dictionary<int, int>();

        protected override void Convert(TextWriter writer, object state)
        {
            var threadId = Thread.CurrentThread.ManagedThreadId;
            var totalFrames = new StackTrace().FrameCount;

            int offset;

            // Locked because every logging thread shares the dictionary.
            lock (_offsetsByThread)
            {
                if (!_offsetsByThread.ContainsKey(threadId))
                {
                    _offsetsByThread[threadId] = totalFrames;
                }

                offset = totalFrames - _offsetsByThread[threadId];

                // A stack shallower than the baseline resets it. For example, with a baseline of
                // 30 and a depth of 25, no spaces are written and 25 is stored.
                if (offset < 0)
                {
                    offset = 0;
                    _offsetsByThread[threadId] = totalFrames;
                }
            }

            writer.Write(new string(' ', offset));
        }
    }

    public class TaraPatternLayout : PatternLayout
    {
        public TaraPatternLayout()
        {
            var conv = new ConverterInfo();
            conv.Name = "indent";
            conv.Type = typeof(TaraPatternConverter);
            AddConverter(conv);
        }
    }
}
