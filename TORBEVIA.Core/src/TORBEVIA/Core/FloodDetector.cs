using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Detects a flood of log records: more than messagesPerTimeWindow records within timeWindow, lasting
    /// detectionDelay. While the flood lasts CheckFlood is true (the records are dropped); on detection
    /// onFloodDetected is called at once and floodReaction after reactionDelay, if the flood still lasts.
    /// </summary>
    public class FloodDetector
    {
        private readonly int _messagesPerTimeWindow;
        private readonly TimeSpan _timeWindow;
        private readonly TimeSpan _detectionDelay;
        private readonly TimeSpan _reactionDelay;
        private readonly Action _floodReaction;
        private readonly Action _onFloodDetected;

        private readonly Queue<DateTime> _times = new Queue<DateTime>();
        private readonly object _sync = new object();
        private DateTime? _floodStart;
        private bool _detected;

        public FloodDetector(int messagesPerTimeWindow, TimeSpan timeWindow, TimeSpan detectionDelay,
            TimeSpan reactionDelay, Action floodReaction, Action onFloodDetected)
        {
            _messagesPerTimeWindow = messagesPerTimeWindow;
            _timeWindow = timeWindow;
            _detectionDelay = detectionDelay;
            _reactionDelay = reactionDelay;
            _floodReaction = floodReaction;
            _onFloodDetected = onFloodDetected;
        }

        public bool CheckFlood(DebugLogItem item)
        {
            bool detectedNow;
            lock (_sync)
            {
                var now = item.CreatedOn;
                _times.Enqueue(now);
                while (_times.Count > 0 && now - _times.Peek() > _timeWindow)
                    _times.Dequeue();

                if (_times.Count <= _messagesPerTimeWindow)
                {
                    _floodStart = null;
                    _detected = false;
                    return false;
                }

                if (!_floodStart.HasValue)
                    _floodStart = now;
                detectedNow = !_detected && now - _floodStart.Value >= _detectionDelay;
                if (detectedNow)
                    _detected = true;
            }

            if (detectedNow)
            {
                if (_onFloodDetected != null)
                    _onFloodDetected();
                if (_floodReaction != null)
                    Task.Delay(_reactionDelay).ContinueWith(t => { if (_detected) _floodReaction(); });
            }
            return _detected;
        }
    }
}
