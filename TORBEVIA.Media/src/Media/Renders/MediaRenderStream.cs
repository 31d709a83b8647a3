/*
 * Exposes a media source as a readable Stream of raw sample bytes, controlled by a start/stop
 * transport. SetMediaSource installs the source once, and Start must be called before Read returns
 * data. Read pulls samples from the source one at a time and copies their bytes into the caller's
 * buffer through GetNextBuffer. A partly copied sample and its offset are kept between calls, so
 * no bytes are skipped. When the source runs dry the state becomes Completed and StateChanged is
 * raised; state changes happen under _syncRoot, and events are raised after the lock is released.
 */
using System;
using System.IO;
using TORBEVIA.Core;
using TORBEVIA.Media.Resources;

namespace TORBEVIA.Media.Renders
{
    internal class MediaRenderStream : Stream, IMediaRenderStream, IMediaTransport
    {
        private readonly IDebugLogStream _debugLogStream;
        private readonly object _syncRoot = new object();
        private static readonly MediaTime _zero = MediaTime.CreateFromSecondsInTicks(0);
        private IMediaSource _mediaSource;
        /// <summary>
        /// Sample being copied out across Read calls; invalid when none is pending.
        /// </summary>
        private MediaSample _notCompletedSample = MediaSample.InvalidValue;
        /// <summary>
        /// Number of bytes of _notCompletedSample already copied out.
        /// </summary>
        private int _notCompletedOffset;

        public string Id { get { return GetType().Name; } }

        public string Name { get; private set; }

        public MediaTransportState State { get; private set; }

        public event EventHandler<MediaTransportState> StateChanged;

        public MediaTime PlaybackPosition { get; private set; }

        public Stream StreamSource { get { return this; } }
        
        #region Constructors

        public MediaRenderStream(IDebugLog parent, ICreatingParams prms)
        {
            _debugLogStream = parent.GetStream(GetType().Name);
            Name = (prms != null) ? prms.RuntimeId : string.Empty;
            State = MediaTransportState.Stopped;
            PlaybackPosition = _zero;
        }

        #endregion

        public void SetMediaSource(IMediaSource source)
        {
            // The source can be set only once, and a null source is rejected.
            if (_mediaSource != null)
                throw new ArgumentException("Media Source is already installed");

            if ((_mediaSource = source) == null)
                throw new ArgumentNullException("Source can not be a null");

            _mediaSource = source;
        }

        public IMediaSource GetMediaSource()
        {
            return _mediaSource;
        }

        public void Reset()
        {
            throw new NotImplementedException();
        }

        public bool Start()
        {
            using (new DbgLock(_syncRoot))
            {
                // Starting a second time returns false and raises no event.
                if (State == MediaTransportState.Started)
                    return false;

                State = MediaTransportState.Started;
            }
            RaiseStateChanged(MediaTransportState.Started);
            return true;
        }


        public bool Stop()
        {
            using (new DbgLock(_syncRoot))
            {
                if (State == MediaTransportState.Stopped)
                    return false;

                State = MediaTransportState.Stopped;
                // Stopping resets the playback position to zero but keeps any partly copied
                // sample.
                PlaybackPosition = _zero;
            }
            RaiseStateChanged(MediaTransportState.Stopped);
            return true;
        }

        public bool Pause()
        {
            throw new NotImplementedException();
        }

        private void RaiseStateChanged(MediaTransportState m)
        {
            // Copying the delegate first stops a concurrent unsubscribe from clearing it between
            // the check and the call.
            var handler = StateChanged;
            if (handler != null)
                handler(this, m);
        }


        #region Overrides of Stream + IDisposable Members

        private bool _isDisposed;

        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            // This object owns both the pending sample and the media source, and disposes them.
            if (_notCompletedSample.IsValid())
                _notCompletedSample.Dispose();

            if (_mediaSource != null)
                _mediaSource.Dispose();

            _mediaSource = null;

            base.Dispose(disposing);
        }

        #endregion

        public override void Flush()
        {
            throw new NotImplementedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns -1 whenever the state is not Started, including after Completed.
            if (State != MediaTransportState.Started)
                return -1;

            try
            {
                var pufOffset = offset;
                do
                {
                    if (!_notCompletedSample.IsValid())
                    {
                        // PlaybackPosition advances when a sample is fetched, not when its last
                        // byte is copied.
                        _notCompletedSample = _mediaSource.GetMediaSample(null);
                        if (_notCompletedSample.IsValid())
                            using (new DbgLock(_syncRoot))
                            {
                                PlaybackPosition += _notCompletedSample.Duration;
                            }
                    }

                    if (!_notCompletedSample.IsValid())
                    {
                        using (new DbgLock(_syncRoot))
                        {
                            State = MediaTransportState.Completed;
                        }
                        RaiseStateChanged(MediaTransportState.Completed);
                        // Returns the bytes already copied in this call, or -1 if none were.
                        return (pufOffset > offset) ? pufOffset - offset : -1;
                    }

                    // GetNextBuffer receives the end index offset + count and returns the index
                    // where copying stopped. The loop runs until the request is full.
                    pufOffset = GetNextBuffer(offset + count, buffer, pufOffset);
                }
                while (pufOffset != offset + count);

                return count;
            }
            catch (Exception e)
            {
                // Errors are logged and reported as -1.
                _debugLogStream.WriteException(e);
            }
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

        public override bool CanRead
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToReturnStatement
                if (State == MediaTransportState.Started)
                    return true;

                return false;
            }
        }

        public override bool CanSeek
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CanWrite
        {
            get { throw new NotImplementedException(); }
        }

        public override long Length
        {
            get { throw new NotImplementedException(); }
        }

        public override long Position
        {
            // Reports the playback position in ticks, not as a byte offset.
            get { return PlaybackPosition.Ticks; }
            set { throw new NotImplementedException(); }
        }

        private int GetNextBuffer(int count, byte[] dst_buf, int offset)
        {
            // bytesToCopy is what the sample still holds and bytesToDestCopy is what the caller's
            // buffer still needs; count here is an end index.
            var bytesToCopy = _notCompletedSample.Buffer.DataSize - _notCompletedOffset;
            var bytesToDestCopy = count - offset;

            var remainBytes = bytesToCopy - bytesToDestCopy;
            var ptr = IntPtr.Add(_notCompletedSample.Buffer.Data, _notCompletedOffset);
            // The sample holds more than is needed. For example, with 4608 bytes left and 1000
            // wanted, 1000 are copied, the sample is kept with offset 1000 and the end index is
            // returned.
            if (remainBytes > 0)
            {
                System.Runtime.InteropServices.Marshal.Copy(ptr, dst_buf, offset, bytesToDestCopy);
                _notCompletedOffset += bytesToDestCopy;
            }
            else
            {
                // Otherwise the rest of the sample is copied, the sample is disposed, the offset
                // is reset and the next write index is returned. When the two sizes are equal this
                // is also the end index, which ends the Read loop.
                System.Runtime.InteropServices.Marshal.Copy(ptr, dst_buf, offset, bytesToCopy);
                offset += bytesToCopy;

                if (_notCompletedSample.IsValid())
                {
                    _notCompletedSample.Dispose();
                    _notCompletedSample = MediaSample.InvalidValue;
                }
                _notCompletedOffset = 0;
                return offset;
            }
            return count;
        }

    }
}
