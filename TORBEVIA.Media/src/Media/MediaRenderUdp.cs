using System;
using System.Diagnostics;
using System.Net;
using System.Threading;
using TORBEVIA.Core;
using TORBEVIA.Media.Intercom;
using UDPHelper;

namespace TORBEVIA.Media
{
    /// <summary>
    /// A render that sends what it plays as RTP packets (Intercom.Packet: 12 header bytes and 640 data bytes) to an
    /// UDP end point, and to a reserve end point when one is set; it takes the samples of its source at the pace
    /// of their durations, or, once a sync source calls it, one sample on each sync.
    /// </summary>
    public class MediaRenderUdp : IMediaRenderUdp
    {
        private readonly object _sync = new object();
        private readonly IDebugLogStream _debugLogStream;
        private UdpSender _sender;
        private UdpSender _reserveSender;
        private IUdpCorruptor _corruptor;
        private IMediaSource _mediaSource;
        private Thread _thread;
        private volatile bool _stopRequested;
        private volatile bool _synced;
        private readonly object _pull = new object();
        private MediaTransportState _state = MediaTransportState.Stopped;
        private long _playedTicks;
        private readonly Packet _packet = new Packet();
        private int _packetFill;
        private ushort _sequence;
        private uint _timestamp;
        private bool _isDisposed;

        public MediaRenderUdp(IDebugLog debugLog, ICreatingParams prms)
        {
            if (debugLog == null)
                throw new ArgumentNullException();
            Name = prms != null ? prms.RuntimeId : string.Empty;
            _debugLogStream = debugLog.GetStream(string.Format("{0}.{1}", Id, Name));
        }

        public string Id
        {
            get { return GetType().Name; }
        }

        public string Name { get; private set; }

        /// <summary> Decides for each packet whether it goes out as it is (tests of lossy networks). </summary>
        public IUdpCorruptor Corruptor
        {
            get { return _corruptor; }
            set
            {
                _corruptor = value;
                if (_sender != null)
                    _sender.Corruptor = value;
                if (_reserveSender != null)
                    _reserveSender.Corruptor = value;
            }
        }

        public bool Init(IPEndPoint remote_end_point, IPEndPoint local_end_point)
        {
            return Open(ref _sender, remote_end_point, local_end_point);
        }

        /// <summary> Sends every packet to this end point too. </summary>
        public bool Reserve(IPEndPoint remote_end_point, IPEndPoint local_end_point)
        {
            return Open(ref _reserveSender, remote_end_point, local_end_point);
        }

        private bool Open(ref UdpSender sender, IPEndPoint remote_end_point, IPEndPoint local_end_point)
        {
            if (remote_end_point == null)
                return false;
            lock (_sync)
            {
                if (sender != null)
                    sender.Dispose();
                sender = new UdpSender(_debugLogStream) { Corruptor = _corruptor };
                try
                {
                    sender.Start(remote_end_point, local_end_point);
                }
                catch (Exception e)
                {
                    _debugLogStream.WriteException(e, remote_end_point.ToString(), "Init");
                    sender.Dispose();
                    sender = null;
                    return false;
                }
            }
            return true;
        }

        public void SetMediaSource(IMediaSource source)
        {
            _mediaSource = source;
        }

        public IMediaSource GetMediaSource()
        {
            return _mediaSource;
        }

        /// <summary> Drops a packet that is only partly filled. </summary>
        public void Reset()
        {
            lock (_sync)
                _packetFill = 0;
        }

        public MediaTime PlaybackPosition
        {
            get { return MediaTime.CreateFromSecondsInTicks(Interlocked.Read(ref _playedTicks) / (double)TimeSpan.TicksPerSecond); }
        }

        public MediaTransportState State
        {
            get { return _state; }
        }

        public event EventHandler<MediaTransportState> StateChanged;

        public bool Start()
        {
            lock (_sync)
            {
                if (_state == MediaTransportState.Started || _mediaSource == null)
                    return false;
                _stopRequested = false;
                _synced = false;
                _state = MediaTransportState.Started;
                _thread = new Thread(Run) { IsBackground = true, Name = ToString(), Priority = ThreadPriority.Highest };
                _thread.Start();
            }
            RaiseStateChanged(MediaTransportState.Started);
            return true;
        }

        public bool Stop()
        {
            return Halt(MediaTransportState.Stopped);
        }

        public bool Pause()
        {
            return Halt(MediaTransportState.Paused);
        }

        private bool Halt(MediaTransportState state)
        {
            Thread thread;
            lock (_sync)
            {
                if (_state != MediaTransportState.Started)
                    return false;
                _state = state;
                _stopRequested = true;
                thread = _thread;
                _thread = null;
            }
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join(1500);
            if (state == MediaTransportState.Stopped)
                Interlocked.Exchange(ref _playedTicks, 0);
            RaiseStateChanged(state);
            return true;
        }

        private void Run()
        {
            var clock = Stopwatch.StartNew();
            long startTicks = Interlocked.Read(ref _playedTicks);
            while (!_stopRequested)
            {
                MediaSample sample;
                lock (_pull)
                {
                    if (_synced)
                        return;
                    sample = _mediaSource.GetMediaSample(null);
                }
                if (!sample.IsValid())
                {
                    lock (_sync)
                    {
                        if (_stopRequested)
                            return;
                        _state = MediaTransportState.Completed;
                        _thread = null;
                    }
                    RaiseStateChanged(MediaTransportState.Completed);
                    return;
                }
                using (sample)
                {
                    Send(sample);
                    if (sample.Duration.IsDefined)
                        Interlocked.Add(ref _playedTicks, sample.Duration.Ticks);
                }
                var wait = (Interlocked.Read(ref _playedTicks) - startTicks) / TimeSpan.TicksPerMillisecond - clock.ElapsedMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
            }
        }

        /// <summary> Sends one sample of the source; from the first sync on, the render's own pace stops. </summary>
        public void OnSync(IMediaSyncSource source, MediaTime time)
        {
            MediaSample sample;
            lock (_pull)
            {
                if (_state != MediaTransportState.Started || _stopRequested)
                    return;
                _synced = true;
                sample = _mediaSource.GetMediaSample(null);
            }
            if (!sample.IsValid())
                return;
            using (sample)
            {
                Send(sample);
                if (sample.Duration.IsDefined)
                    Interlocked.Add(ref _playedTicks, sample.Duration.Ticks);
            }
        }

        private void Send(MediaSample sample)
        {
            var format = sample.Stream.Format as IAudioFormat;
            var blockAlign = format != null ? (int)format.BlockAlign() : 1;
            var data = new byte[sample.Buffer.DataSize];
            System.Runtime.InteropServices.Marshal.Copy(sample.Buffer.Data, data, 0, data.Length);
            lock (_sync)
            {
                int offset = 0;
                while (offset < data.Length)
                {
                    var count = Math.Min(Packet.DATA_SIZE - _packetFill, data.Length - offset);
                    Buffer.BlockCopy(data, offset, _packet.Data, Packet.DATA_OFFSET + _packetFill, count);
                    _packetFill += count;
                    offset += count;
                    if (_packetFill < Packet.DATA_SIZE)
                        continue;
                    _packet.SequenceNumber = _sequence++;
                    _packet.Timestamp = _timestamp;
                    _timestamp += (uint)(Packet.DATA_SIZE / blockAlign);
                    if (_sender != null)
                        _sender.Send(_packet.Data, Packet.BUFFER_SIZE);
                    if (_reserveSender != null)
                        _reserveSender.Send(_packet.Data, Packet.BUFFER_SIZE);
                    _packetFill = 0;
                }
            }
        }

        private void RaiseStateChanged(MediaTransportState state)
        {
            var handler = StateChanged;
            if (handler != null)
                handler(this, state);
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            Stop();
            lock (_sync)
            {
                if (_sender != null)
                    _sender.Dispose();
                if (_reserveSender != null)
                    _reserveSender.Dispose();
                _sender = _reserveSender = null;
            }
            if (_mediaSource != null)
                _mediaSource.Dispose();
            _mediaSource = null;
        }
    }
}
