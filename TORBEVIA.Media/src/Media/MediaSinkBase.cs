/*
 * Base for media sinks that wrap a single upstream IMediaSource. It names the instance, opens a
 * debug log stream for it and holds the lock object that derived classes share. Stream listing and
 * seeking are forwarded to the source. The sink hands out itself as the seeker, so position
 * changes pass through its own conversion and lock. Disposing the sink disposes the source.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Net.Sockets;
using System.ComponentModel.Composition;


using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    public abstract class MediaSinkBase : IMediaSink, IMediaSeek
    {
        internal const string _mediaSeekException = "IMediaSource does not support interface IMediaSeek";

        public string Id { get; private set; }
        #region IMediaSink Members

        protected IDebugLogStream _debugLogStream;
        protected object _syncObject;
        protected IMediaSource _mediaSource;
        protected bool _isDisposed;
        private string _toStringVal;

        protected MediaSinkBase(IDebugLog dbgLog, ICreatingParams prms, object syncObject = null)
        {
            if (dbgLog == null)
                throw new ArgumentNullException();

            // Id is the runtime type name and Name is the creating params' RuntimeId. With no
            // params Name is empty, and the log stream name ends in a bare dot.
            Id = this.GetType().Name;
            Name = prms != null ? prms.RuntimeId : String.Empty;
            _debugLogStream = dbgLog.GetStream(String.Format("{0}.{1}", Id, Name));
            // A caller may pass a lock object to share with other nodes; otherwise each sink gets
            // its own.
            _syncObject = syncObject ?? new object();
        }
        public virtual void SetMediaSource(IMediaSource source)
        {
            // A source can be set only once. A null source throws and leaves no source installed.
            if (_mediaSource != null) throw new ArgumentException("Media Source is already installed");
            if ((_mediaSource = source) == null) throw new ArgumentNullException("Source can not be a null");
        }

        public virtual void Reset()
        { }

        public IMediaSource GetMediaSource()
        {
            return _mediaSource;
        }

        public IEnumerable<IMediaStream> Streams
        {
            get
            {
                if (_mediaSource == null) throw new Exception("IMediaSource can not be a null. Please set media source");
                return _mediaSource.Streams;
            }
        }

        public IMediaSeek GetSeeker()
        {
            if (_mediaSource == null) throw new Exception("IMediaSource can not be a null. Please set media source");
            // Returns this rather than the source's seeker, so Position writes go through the
            // conversion below. Returns null when the source cannot seek.
            return _mediaSource.GetSeeker() != null ? this : null;
        }


        #endregion

        #region IMediaSeek

        public virtual MediaTime Position
        {
            get
            {
                IMediaSeek ms;
                if ((ms = _mediaSource.GetSeeker()) == null)
                    throw new Exception(_mediaSeekException);

                return ms.Position;
            }
            set
            {
                IMediaSeek ms;
                if ((ms = _mediaSource.GetSeeker()) == null)
                    throw new Exception(_mediaSeekException);

                // The value is converted to the source's sampling period before comparing, so the
                // same time expressed in another period does not trigger a seek.
                Fractional fr = ms.Duration.SamplingPeriod;
                if (value.SamplingPeriod != fr)
                {
                    value.ChangeSampleDuration(fr);
                }

                using (DbgLock aLock = new DbgLock(_syncObject))
                {
                    // Only a differing position is written, under _syncObject, so a seek does not
                    // interleave with derived classes' locked work such as applying gain.
                    if (ms.Position != value)
                        ms.Position = value;
                }
            }
        }

        public virtual MediaTime Duration
        {
            get
            {
                IMediaSeek ms;
                if ((ms = _mediaSource.GetSeeker()) == null)
                    throw new Exception(_mediaSeekException);

                return ms.Duration;
            }

        }

        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return at once. The source is disposed only when disposing is true,
            // but the reference is dropped either way.
            if (_isDisposed) return;
            if (disposing && _mediaSource != null) _mediaSource.Dispose();

            _mediaSource = null;
            _isDisposed = true;
        }
        #endregion
        public string Name { get; private set; }
        public override string ToString()
        {
            if (String.IsNullOrEmpty(_toStringVal))
                return (_toStringVal = String.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.'));
            else
                return _toStringVal;
        }
    }
}
