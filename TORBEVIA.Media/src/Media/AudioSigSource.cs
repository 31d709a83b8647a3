/*
 * Serves one signalogram request: it takes a fresh source from the parent's shared cache node,
 * wraps it in an AudioSigScalerNode configured by the request, and forwards every IMediaSource
 * call to that scaler. Disposal unregisters it from the parent and disposes the scaler, which in
 * turn disposes the cache source.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using TORBEVIA.Core;


namespace TORBEVIA.Media
{
    public class AudioSigSource : IMediaSource, IDisposable, IName
    {
        IMediaSource _mySource;
        AudioSigSourceNode _parent;
        IDebugLogStream _debuLogStream;

        string _toStringVal;
        bool _isDisposed;

        public AudioSigSource(AudioSigSourceNode parent, SignalogramRequest request, IDebugLog debugLog, ICreatingParams prms = null)
        {
            if ((_parent = parent) == null || debugLog == null)
            {
                throw new ArgumentNullException();
            }

            AudioSigCacheNode cacheNode = _parent.CacheNode;
            // Each instance creates its own cache source rather than sharing one with other
            // requests.
            IMediaSource audioSigCacheSource = cacheNode.CreateSource();

            Name = prms != null ? prms.RuntimeId : string.Empty;
            _debuLogStream = debugLog.GetStream(string.Format("{0}.{1}", GetType().Name, Name));

            // The request supplies the pixel range and scale; the scaler logs through the parent
            // of this source's stream.
            AudioSigScalerNode scale = new AudioSigScalerNode(request, _debuLogStream.Parent, _parent.MediaSystem);
            //вход сигналограммы - это PCM
            scale.SetMediaSource(audioSigCacheSource);
            _mySource = scale;
        }

        #region IMediaSource
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            return _mySource.GetMediaSample(context);
        }

        public IEnumerable<IMediaStream> Streams
        {
            get
            {
                return _mySource.Streams;
            }
        }

        public IMediaSeek GetSeeker()
        {
            return _mySource.GetSeeker();
        }
        #endregion

        #region IName
        public String Name
        {
            get;
            private set;
        }
        #endregion

        public override string ToString()
        {
            return _toStringVal =
                string.IsNullOrEmpty(_toStringVal) ? string.Format("{0}.{1}", this.GetType().Name, this.Name).TrimEnd('.') : _toStringVal;
        }

        #region IDisposable
        /// <summary>
        /// Repeat calls return at once.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed) { return; }
            _isDisposed = true;
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregistered first, so the parent's list no longer holds a source whose scaler
                // is gone.
                _parent.RemoveSource(this);
                _mySource.Dispose();
            }
        }
        #endregion
    }
}
