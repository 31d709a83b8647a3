using System.Threading;
using TORBEVIA.Core;

namespace TORBEVIA.Helpers
{
    /// <summary> Counts the live objects of a kind and logs the count each time it passes a multiple of the step. </summary>
    public class InstanceCounter
    {
        private readonly IDebugLogStream _debugLogStream;
        private readonly int _step;
        private readonly string _title;
        private int _count;

        public InstanceCounter(IDebugLogStream debugLogStream, int step, string title)
        {
            _debugLogStream = debugLogStream;
            _step = step > 0 ? step : 1;
            _title = title;
        }

        public InstanceCounter(IDebugLog debugLog, string title, int step)
            : this(debugLog.GetStream(title), step, title)
        {
        }

        public int Count
        {
            get { return _count; }
        }

        public void OnCreate()
        {
            var count = Interlocked.Increment(ref _count);
            if (count % _step == 0 && _debugLogStream != null)
                _debugLogStream.Write(LogLevelEnum.Warning, string.Format("{0}: {1}", _title, count), "OnCreate");
        }

        public void OnDispose()
        {
            Interlocked.Decrement(ref _count);
        }
    }
}
