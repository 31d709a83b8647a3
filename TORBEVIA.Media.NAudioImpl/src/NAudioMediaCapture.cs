/*
 * Captures live audio from a wave-in device through NAudio's WaveInEvent and hands it out as
 * timestamped media samples. The constructor hooks the device callbacks and builds a capability
 * table. The wave format is set up once, under the _sync lock, either by InitAudio or, failing
 * that, by the first Start with defaults. On NAudio's callback thread each recorded buffer becomes
 * a MediaSample that is queued, signalled through an AutoResetEvent and reported to the sync
 * targets; GetMediaSample is the blocking consumer of that queue. Stop, Pause and Dispose set the
 * event so that a waiting consumer wakes, and they drain the queue.
 */
using System.Collections.Concurrent;
using NAudio.Wave;
using System.Collections.Generic;
using System.Threading;
using TORBEVIA.Core;
using System;

namespace TORBEVIA.Media.NAudioImpl
{
    class NAudioMediaCapture : IMediaCapture
    {
        public NAudioMediaCapture(NAudioMediaCaptureInfo info, IDebugLog debugLog, IMediaSystem meSys, ICreatingParams prms = null)
        {
            if(debugLog == null)
                throw new ArgumentNullException();

            // Name is the runtime id, or empty when no params are given; in that case ToString
            // drops the trailing dot.
            Name = (prms != null) ? prms.RuntimeId : string.Empty;

            streamName = string.Format("{0}.{1}", this.GetType().Name, Name);
            _debugStream = debugLog.GetStream(streamName);
            
            _mediaSystem = meSys;
            // Every recorded buffer is allocated from this cache, which Dispose releases.
            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(this.GetType().Name);

            // Without an info, capabilities are read from device 0, and the device number on
            // WaveInEvent is left as it is.
            int nTmpDeviceNumber = 0;
            if (info != null)
            {
                _captureInfo = info;
                nTmpDeviceNumber = _captureInfo.DeviceNumber;
            }

            _waveInDevice.DataAvailable += new EventHandler<WaveInEventArgs>(WaveIn_DataAvailable);
            _waveInDevice.RecordingStopped += new EventHandler<NAudio.Wave.StoppedEventArgs>(WaveIn_RecordingStopped);

            // NAudio cycles through four recording buffers, and each filled one raises
            // DataAvailable.
            _waveInDevice.NumberOfBuffers = 4;

            InitCapabilities(nTmpDeviceNumber);
        }

        public MediaTime CapturePosition
        {
            get
            {
                return _capturePosition;
            }
        }

        public AudioCapabilities GetAudioCapabilities()
        {
            return _myCapabilities;
        }

        /// <summary>
        /// Builds the advertised formats. 8, 12, 16, 24 and 32 kHz are always listed, while 11025,
        /// 22050, 44100, 48000 and 96000 Hz are added only if the device reports one of the two
        /// 16-bit wave formats tested for that rate. Every rate gets a sample-length range from
        /// 0.01 to 1.0 seconds, keyed by its sampling period, such as 1/8000.
        /// </summary>
        private void InitCapabilities(int device_number)
        {
            var capab = NAudio.Wave.WaveInEvent.GetCapabilities(device_number);
            Dictionary<Fractional, RangeMediaSample> rangeMediaSamples = new Dictionary<Fractional, RangeMediaSample>();

            Fractional fr = new Fractional(1, 8000);
            RangeMediaSample rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
            rangeMediaSamples.Add(fr, rms);

            fr = new Fractional(1, 12000);
            rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
            rangeMediaSamples.Add(fr, rms);

            fr = new Fractional(1, 16000);
            rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
            rangeMediaSamples.Add(fr, rms);

            fr = new Fractional(1, 24000);
            rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
            rangeMediaSamples.Add(fr, rms);

            fr = new Fractional(1, 32000);
            rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
            rangeMediaSamples.Add(fr, rms);

            if ((capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_1M16))
            || (capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_96S16)))
            {
                fr = new Fractional(1, 11025);
                rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
                rangeMediaSamples.Add(fr, rms);
            }

            if ((capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_2M16))
            || (capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_2S16)))
            {
                fr = new Fractional(1, 22050);
                rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
                rangeMediaSamples.Add(fr, rms);
            }

            if ((capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_44M16))
            || (capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_44S16)))
            {
                fr = new Fractional(1, 44100);
                rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
                rangeMediaSamples.Add(fr, rms);
            }

            if ((capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_48M16))
            || (capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_48S16)))
            {
                fr = new Fractional(1, 48000);
                rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
                rangeMediaSamples.Add(fr, rms);
            }

            if ((capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_96M16))
            || (capab.SupportsWaveFormat(SupportedWaveFormat.WAVE_FORMAT_96S16)))
            {
                fr = new Fractional(1, 96000);
                rms = RangeMediaSample.CreateFromSeconds(fr, 0.01f, 1.0f);
                rangeMediaSamples.Add(fr, rms);
            }

            int nChannels = capab.Channels;
            List<uint> Chls = new List<uint>(nChannels);
            // Channels are numbered from 1, so a device reporting 2 channels yields {1, 2}.
            for(uint i = 0; i < nChannels; i++)
                Chls.Add(i + 1);

            _myCapabilities = new AudioCapabilities
                {
                    Channels = Chls,
                    AudioEncodings = new List<string>(){"pcm.fixed.le", "pcm.float.le"},
                    RangeMediaSamples = rangeMediaSamples,
                };
        }

        /// <summary>
        /// Does nothing while _alreadyInit is set, and only InitAudio clears that flag; a null
        /// argument selects _defaultCaps, which is 44100 Hz stereo float.
        /// </summary>
        private void InitWaveInEvent(AudioCaps? audio_caps)
        {
            if (_alreadyInit)
                return;
            _alreadyInit = true;

            AudioCaps caps;

            if (audio_caps != null)
                caps = audio_caps.Value;
            else
                caps = _defaultCaps;

            if (_captureInfo != null)
                _waveInDevice.DeviceNumber = _captureInfo.DeviceNumber;

            AudioFormat audioFormat;

            if (caps.RequiredAudioFormat.Encoding == "pcm.fixed.le")
            {
                // dataBits holds bytes per frame (2 bytes per channel) and goes in as the block
                // align, with 16 bits per sample; dataRate is bytes per second. Stereo at 48000 Hz
                // gives 4 and 192000.
                int dataBits = (int)caps.RequiredAudioFormat.Channels * 2; // bit depth = 16;

                int dataRate = (int)((long)caps.RequiredAudioFormat.SamplingPeriod.Den * dataBits);

                _waveFormat = NAudio.Wave.WaveFormat.CreateCustomFormat(NAudio.Wave.WaveFormatEncoding.Pcm, (int)caps.RequiredAudioFormat.SamplingPeriod.Den, (int)caps.RequiredAudioFormat.Channels,
                                          dataRate, dataBits, 16);

                audioFormat = new AudioFormat(caps.RequiredAudioFormat.SamplingPeriod, caps.RequiredAudioFormat.Channels, caps.RequiredAudioFormat.Encoding, 16, 0);
            }
            else if (caps.RequiredAudioFormat.Encoding == "pcm.float.le")
            {
                // Float capture uses 32-bit IEEE samples at the requested rate and channel count.
                _waveFormat = WaveFormat.CreateIeeeFloatWaveFormat((int)caps.RequiredAudioFormat.SamplingPeriod.Den, (int)caps.RequiredAudioFormat.Channels); 

                audioFormat = new AudioFormat(caps.RequiredAudioFormat.SamplingPeriod, caps.RequiredAudioFormat.Channels, caps.RequiredAudioFormat.Encoding, 32, 0);
            }
            else
                throw new NotSupportedException();

            // A zero MediaSampleSize keeps NAudio's own buffer length; otherwise the sample count
            // is converted to milliseconds, so 441 samples at 1/44100 gives 10 ms.
            if (caps.MediaSampleSize != 0)
            {
                var bufferTime = new MediaTime(caps.MediaSampleSize, caps.RequiredAudioFormat.SamplingPeriod);
                _waveInDevice.BufferMilliseconds = (int)bufferTime.Milliseconds;
            }

            _waveInDevice.WaveFormat = _waveFormat;

            // Capture time restarts at zero, counted in the sampling period of the chosen rate.
            _capturePosition = new MediaTime(0, 1, caps.RequiredAudioFormat.SamplingPeriod.Den);

            // A new stream object replaces the old one; InitAudio clears _streamsArray so that
            // Streams picks it up.
            _currenStream = new MediaStream(streamName, audioFormat);
        }

        public bool InitAudio(AudioCaps audio_caps)
        {
            // Reconfiguring is refused while recording or paused; in any other state it resets
            // _alreadyInit and applies the caps.
            if(State == MediaTransportState.Start || State == MediaTransportState.Pause)
                return false;

            lock(_sync)
            {
                _alreadyInit = false;
                InitWaveInEvent(audio_caps);
                _streamsArray = null;
            }

            return true;
        }

        /// <summary>
        /// Blocks the caller until a sample is queued, or returns InvalidValue once the capture
        /// leaves Start. Each signal of the AutoResetEvent releases one waiter, which then retries
        /// the queue.
        /// </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if(State != MediaTransportState.Start)
            {
                return MediaSample.InvalidValue;
            }

            while(true)
            {
                MediaSample mediaSample;
                if (_samplesQueue.TryDequeue(out mediaSample))
                    return mediaSample;

                _waitHandleEvent.WaitOne();
                if (_isDisposed)
                    return mediaSample;
                if (State != MediaTransportState.Start)
                    return MediaSample.InvalidValue;
            }
        }

        public IEnumerable<IMediaStream> Streams
        {
            get
            {
                if(_streamsArray == null)
                    _streamsArray = new IMediaStream[1] { _currenStream };
                return _streamsArray;
            }
        }

        /// <summary>
        /// Live capture offers no seeking, so the seeker is null.
        /// </summary>
        public IMediaSeek GetSeeker()
        {
            return null;
        }

        public bool Start()
        {
            // Starting from Pause only switches the state back, because Pause leaves the device
            // recording; starting from any other allowed state also starts recording. An Error
            // state refuses both Start and Stop.
            if( State == MediaTransportState.Start
            || State == MediaTransportState.Error)
            {
                return false;
            }

            var ret = true;
            
            try
            {
                lock(_sync)
                {
                    // Applies the default caps only if neither InitAudio nor an earlier Start has
                    // already configured the device.
                    InitWaveInEvent(null);
                    if (State != MediaTransportState.Pause)
                        _waveInDevice.StartRecording();
                }
                State = MediaTransportState.Start;
            }
            catch(Exception ex)
            {
                // Any failure, including an unsupported encoding, is logged and moves the capture
                // to Error.
                ret = false;
                _debugStream.WriteException(ex);
                State = MediaTransportState.Error;
            }

            return ret;
        }

        void WaveIn_DataAvailable(object sender, WaveInEventArgs e)
        {
            // Runs on NAudio's callback thread. Buffers that arrive while the state is not Start,
            // including during Pause, are dropped.
            if(State != MediaTransportState.Start)
                return;
            
            var dataSize = (uint)e.BytesRecorded;

            var mediaSample = new MediaSample(_currenStream, dataSize, _debugStream.Parent, _mediaBufferCache);
            // The recorded bytes are copied into the sample's own buffer, so the queued sample
            // does not depend on e.Buffer.
            System.Runtime.InteropServices.Marshal.Copy(e.Buffer, 0, mediaSample.Buffer.Data, e.BytesRecorded);

            mediaSample.TimeStamp = _capturePosition;
            // Duration in frames is bytes divided by block align: 1764 bytes of 16-bit stereo
            // (block align 4) is 441 frames, which is 10 ms at 44100 Hz. The position then
            // advances by that amount.
            mediaSample.Duration = new MediaTime((long)dataSize / _waveFormat.BlockAlign, _capturePosition.SamplingPeriod);
            _capturePosition.Add(mediaSample.Duration);

            _samplesQueue.Enqueue(mediaSample);

            _waitHandleEvent.Set();

            // Sync targets receive the position after this buffer, on the callback thread.
            OnSync(_capturePosition);
        }

        void WaveIn_RecordingStopped(object sender, StoppedEventArgs e)
        {
            // Any end of recording that the device reports sets the state to Stop.
            State = MediaTransportState.Stop;
        }

        public bool Stop()
        {
            if(State == MediaTransportState.Stop 
            || State == MediaTransportState.Error)
            {
                return false;
            }
            
            var ret = true;
            
            try
            {
                lock(_sync)
                {
                    _waveInDevice.StopRecording();
                }
                // Queued samples are disposed, so a consumer does not see audio from before the
                // stop.
                ClearQueue();
                State = MediaTransportState.Stop;
            }
            catch(Exception ex)
            {
                ret = false;
                _debugStream.WriteException(ex);
                State = MediaTransportState.Error;
            }
            // Signalled even after a failure, so that a blocked GetMediaSample wakes, sees the
            // state is no longer Start and returns InvalidValue.
            _waitHandleEvent.Set();
            return ret;
        }


        public bool Pause()
        {
            if( State != MediaTransportState.Start)
            {
                return false;
            }
            
            // The device keeps recording, and DataAvailable discards buffers until Start switches
            // the state back.
            State = MediaTransportState.Pause;
            _waitHandleEvent.Set();
            ClearQueue();
            return true;
        }

        void ClearQueue()
        {
            MediaSample mediaSample;
            while (_samplesQueue.TryDequeue(out mediaSample))
                mediaSample.Dispose();
        }

        public MediaTransportState State 
        { 
            get
            {
                return _state;
            }

            private set
            {
                // Only actual changes raise StateChanged, on whichever thread set the state; that
                // can be NAudio's thread through RecordingStopped.
                if(_state != value)
                {
                    _state = value;
                    RaiseStateChanged(value);
                }
            }
        }

        public event EventHandler<MediaTransportState> StateChanged;

        private void RaiseStateChanged(MediaTransportState args)
        {
            if (StateChanged != null)
                StateChanged(this, args);
        }

        public IEnumerable<IMediaSyncTarget> SyncTargets
        {
            get
            {
                // Returns a copy taken under the lock, so callers can enumerate it while targets
                // are added or removed.
                IMediaSyncTarget[] targets = null;
                int count;
                lock(_SyncTargets)
                {
                    count = _SyncTargets.Count;
                    targets = new IMediaSyncTarget[count];
                    for(int i = 0; i < count; i++)
                        targets[i] = _SyncTargets[i];
                }

                return targets;
            }
        }

        public void AddSyncTarget(IMediaSyncTarget target)
        {
            lock(_SyncTargets)
                _SyncTargets.Add(target);
        }

        public void DelSyncTarget(IMediaSyncTarget target)
        {
            lock(_SyncTargets)
                _SyncTargets.Remove(target);
        }

        private void OnSync(MediaTime time)
        {
            // Targets are copied under the lock and called outside it, so a target may add or
            // remove targets from its callback without disturbing the loop.
            List<IMediaSyncTarget> list = new List<IMediaSyncTarget>();
            lock(_SyncTargets)
            {
                list.AddRange(_SyncTargets);
            }

            foreach(var obj in list)
            {
                obj.OnSync(this, time);
            }

        }

        #region private members
        /// <summary>
        /// Serializes device setup, start and stop across InitAudio, Start, Stop and Dispose.
        /// </summary>
        private object _sync = new object();

        private string streamName;

        private WaveInEvent _waveInDevice = new WaveInEvent();
        private NAudio.Wave.WaveFormat _waveFormat;
        private ConcurrentQueue<MediaSample> _samplesQueue = new ConcurrentQueue<MediaSample>();

        private AutoResetEvent _waitHandleEvent = new AutoResetEvent(false);

        private NAudioMediaCaptureInfo _captureInfo;

        private IDebugLogStream _debugStream;
        /// <summary>
        /// Used when Start runs before any InitAudio call.
        /// </summary>
        private readonly AudioCaps _defaultCaps = new AudioCaps
        {
            RequiredAudioFormat = new AudioFormat(new Fractional(1, 44100), 2, "pcm.float.le", 32, 0),
            MediaSampleSize = 0
        };

        private IMediaStream _currenStream;

        private IMediaSystem _mediaSystem;
        private IMediaBufferCache _mediaBufferCache;
                
        private MediaTime _capturePosition;

        private AudioCapabilities _myCapabilities;
        /// <summary>
        /// Set once the device has been configured; InitAudio clears it to force a new setup.
        /// </summary>
        private bool _alreadyInit = false;

        private IMediaStream[] _streamsArray = null;
        
        MediaTransportState _state;

        private List<IMediaSyncTarget> _SyncTargets = new List<IMediaSyncTarget>();

        private string _toStringVal;

        private bool _isDisposed = false;

        #endregion // private members

        public string Name { get; private set; }

        public override string ToString()
        {
            // Built once and cached; when Name is empty, trimming the dot turns
            // "NAudioMediaCapture." into "NAudioMediaCapture".
            if (string.IsNullOrEmpty(_toStringVal))
                return _toStringVal = string.Format("{0}.{1}", this.GetType().Name, Name).TrimEnd('.');
            else
                return _toStringVal;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Teardown runs in this order: clear the sync targets so no more callbacks go out,
            // then stop and wake any consumer, then unhook and dispose the device under the lock.
            // Only after that are the event disposed, the queue drained and the buffer cache
            // released.
            if (_isDisposed)
                return;

            _isDisposed = true;

            lock (_SyncTargets)
                _SyncTargets.Clear();
            
            this.Stop();

            _waitHandleEvent.Set();

            lock(_sync)
            {
                _waveInDevice.StopRecording();
                // Removing a freshly created delegate works because delegates compare equal by
                // target and method.
                _waveInDevice.DataAvailable -= new EventHandler<WaveInEventArgs>(WaveIn_DataAvailable);
                _waveInDevice.RecordingStopped -= new EventHandler<NAudio.Wave.StoppedEventArgs>(WaveIn_RecordingStopped);
                _waveInDevice.Dispose();
            }

            _waitHandleEvent.Dispose();

            ClearQueue();

            if(_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
        }
        #endregion // Dispose
    }
}
