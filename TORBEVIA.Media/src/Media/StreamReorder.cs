/*
 * Merges samples from several streams into one sequence ordered by timestamp. Init registers one
 * queue per stream. Each ProcessMediaSample call queues its sample under its stream and returns
 * the earliest queued head, but only once every stream has something queued, because an empty
 * stream might still deliver an earlier sample. After Flush, empty streams are skipped, so calls
 * with an invalid sample drain the rest one at a time. Reset and Dispose dispose anything still
 * queued.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    internal class StreamReorder : IMediaStreamReorder
    {
        private const string _processMediaSampleProp = "ProcessMediaSample";

        /// <summary>
        /// One queue per registered stream, keyed by the stream object; samples for unregistered
        /// streams are rejected.
        /// </summary>
        private Dictionary<IMediaStream, Queue<MediaSample>> _stream2SampleDict = new Dictionary<IMediaStream, Queue<MediaSample>>();
        /// <summary>
        /// Set by Flush so that empty queues no longer hold back output.
        /// </summary>
        private bool _isFlushed = false;

        private string _streamName;
        private IDebugLogStream _debugLogStream;

        public StreamReorder(IDebugLog debugLog)
        {
            if (debugLog == null)
            {
                throw new System.ArgumentNullException();
            }

            _streamName = this.GetType().Name;
            _debugLogStream = debugLog.GetStream(_streamName);            
        }

        #region IMediaStreamReorder members

        /// <summary>
        /// A null list returns false and keeps the current streams. Otherwise queued samples are
        /// disposed and the streams are replaced. A stream listed twice makes Dictionary.Add throw.
        /// </summary>
        public bool Init(IEnumerable<IMediaStream> streams)
        {
            if (streams == null)
            {
                return false;
            }
            Reset();

            foreach (var stream in streams)
            {
                _stream2SampleDict.Add(stream, new Queue<MediaSample>());
            }
            return true;
        }

        public void Reset()
        {
            Queue<MediaSample> queue;
            MediaSample sample;
            foreach (var keyValue in _stream2SampleDict)
            {
                queue = keyValue.Value;
                while (queue.Count > 0)
                {
                    sample = queue.Dequeue();
                    sample.Dispose();
                }
            }
            _stream2SampleDict.Clear();
            _isFlushed = false;
        }

        /// <summary>
        /// An invalid sample queues nothing and only attempts output. A sample from an unregistered
        /// stream is logged with an empty message and yields an invalid result. At most one sample
        /// is returned per call.
        /// </summary>
        public MediaSample ProcessMediaSample(MediaSample sample)
        {
            Queue<MediaSample> queue = null;

            if (sample.IsValid())
            {
                if (!_stream2SampleDict.TryGetValue(sample.Stream, out queue))
                {
                    _debugLogStream.Write(LogLevelEnum.Error, string.Empty, _processMediaSampleProp);
                    return MediaSample.InvalidValue;
                }
                queue.Enqueue(sample);
            }

            MediaSample minSample = MediaSample.InvalidValue;
            foreach (var keyValue in _stream2SampleDict)
            {
                var srcQueue = keyValue.Value;
                // Before Flush, any empty queue blocks output.
                if (srcQueue.Count == 0)
                {
                    if (_isFlushed == false)
                    {
                        return MediaSample.InvalidValue;
                    }
                    else
                    {
                        continue;
                    }
                }

                MediaSample peekSample = keyValue.Value.Peek();
                // The comparison is strict, so on equal timestamps the queue enumerated first
                // keeps the pick.
                if (minSample.IsValid() == false ||
                    minSample.TimeStamp > peekSample.TimeStamp)
                {
                    minSample = peekSample;
                    queue = keyValue.Value;
                }
            }
            // queue stays null only when no sample was passed in and every queue is empty, for
            // example after Flush once all are drained, or when no streams are registered.
            if (queue == null)
            {
                return MediaSample.InvalidValue;
            }
            return queue.Dequeue();
        }

        /// <summary>
        /// Once set, this stays set until Reset or Init clears it.
        /// </summary>
        public void Flush()
        {
            this._isFlushed = true;
        }
        #endregion

        #region IDisposable members

        private bool _isDisposed = false;
        /// <summary>
        /// Repeated calls do nothing; the first one disposes all queued samples.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed == true)
            {
                return;
            }
            this._isDisposed = true;

            Reset();
        }
        #endregion
    }
}
