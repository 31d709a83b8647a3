/*
 * Assembles the receiving side of one client's audio from media-system parts. A UDP capture feeds
 * a decoder node, and the decoder feeds a gain node exposed as GainUdpCapture. A queue sync node,
 * registered as the capture's sync target, buffers the source handed to SetSources and is read by
 * a mixer sink. The expected call order is the constructor, SetSources, SetMediaCapture,
 * MultiMixerAddSink, then Start and Stop, and Dispose releases the created parts once.
 */
using System;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Media;
using UDPHelper;


namespace Intercom.Common
{
    public class CaptureChain : IDisposable
    {
        /// <summary>
        /// Packet length in samples; with FREQ this gives 320 / 16000 = 0.02 s, so each packet
        /// carries 20 ms of audio.
        /// </summary>
        private const int SAMPLES_PER_PACKET = 320;

        private const uint FREQ = 16000;
        private readonly string _uid;
        
        private UdpCaptureEndpoints _rtpUdpAddrs;

        private readonly IAudioGainNode _gainUdpCapture;
        public IAudioGainNode GainUdpCapture { get { return _gainUdpCapture; } }

        private readonly IMediaCaptureUdp _mediaCaptureUdp;
        private readonly IMediaQueueSyncNode _mediaCaptureQueueSyncNode;
        private readonly IMediaDecoder _mediaCaptureDecoder;
        private readonly IStreamProcessorNode _decoderNode;

        private readonly MediaTime _queueSize = new MediaTime();

        /// <summary>
        /// Duration of one packet, built from the same 320 samples over 16000 Hz; it is passed to
        /// the queue sync node in SetMediaCapture.
        /// </summary>
        private readonly MediaTime _sampleDuration = new MediaTime(SAMPLES_PER_PACKET, 1,
                                                                   FREQ);

        public IMediaQueueSyncNode MediaCaptureQueueSyncNode { get { return _mediaCaptureQueueSyncNode; } }

        public IMediaCaptureUdp CaptureUdp { get { return _mediaCaptureUdp; } }

        public IMediaSink MediaSink { get; private set; }

        private bool _isDisposed;

        public CaptureChain(string uid, IMediaSystem media_system, IDebugLog debug_log, IAudioFormat format, IAudioFormat internal_format)
        {
            _uid = uid;
            // All parts share one creation name, "Capture." followed by the uid, so uid "7" gives
            // "Capture.7".
            var creating_params = new CreatingParams(string.Format("Capture.{0}", uid));

            _gainUdpCapture = media_system.CreateAudioGainNode(creating_params);

            // Only the format and packet size are set here; the mixer addresses are filled in
            // later by SetMediaCapture, right before the capture is initialized with them.
            _rtpUdpAddrs.Format = format;
            _rtpUdpAddrs.SamplesPerPacket = SAMPLES_PER_PACKET;

            _mediaCaptureUdp = media_system.CreateUdpCapture(creating_params);

            _mediaCaptureQueueSyncNode = new MediaQueueSyncNode(media_system, debug_log, creating_params);

            var device_infos = media_system.GetItemsInfo<IMediaDecoderInfo>();
            // Uses the first decoder the media system reports; First throws
            // InvalidOperationException when the list is empty, so construction fails.
            var device_info = device_infos.First();
            _mediaCaptureDecoder = media_system.CreateItem<IMediaDecoderInfo, IMediaDecoder>(device_info, creating_params);
            _decoderNode = media_system.CreateDecoderNode(_mediaCaptureDecoder, internal_format);
        }

        public void SetSources(IMediaSource source)
        {
            // The decoder reads from the capture and the gain node reads from the decoder; the
            // source argument goes only to the queue sync node, not into this decode path.
            _decoderNode.SetMediaSource(CaptureUdp);
            _gainUdpCapture.SetMediaSource(_decoderNode);
            _mediaCaptureQueueSyncNode.SetMediaSource(source);

        }

        public void SetMediaCapture(IntercomClientData client_data, InitUdpCaptureParams rtp_udp_pars, int items_in_queue)
        {
            _rtpUdpAddrs.IPString = client_data.MixerAddress;
            _rtpUdpAddrs.Port = client_data.MixerPort;
            // Reserve address and port are copied only for reserved clients; otherwise they keep
            // their earlier values, which on the first call are the field defaults.
            if (client_data.IsReserved)
            {
                _rtpUdpAddrs.IpStringReserve = client_data.MixerAddressReserve;
                _rtpUdpAddrs.PortReserve = client_data.MixerPortReserve;
            }

            
            // A failed initialization throws before the decoder input or the queue are set, so the
            // chain is left unconnected.
            if (!_mediaCaptureUdp.Init(rtp_udp_pars, _rtpUdpAddrs))
            {
                throw new Exception("Can not initialize UdpCapture.");
            }
            // The decoder reads the capture's first stream; First throws if the initialized
            // capture exposes no streams.
            _decoderNode.InStream = _mediaCaptureUdp.Streams.First();

            _mediaCaptureUdp.AddSyncTarget(_mediaCaptureQueueSyncNode);
            // The queue holds items_in_queue packets. For example, 5 packets give 5 × 320 = 1600
            // samples, which is 100 ms at 16 kHz.
            _mediaCaptureQueueSyncNode.Init(_queueSize,
                new MediaTime((long)(SAMPLES_PER_PACKET * items_in_queue), 1, FREQ),
                _sampleDuration);
        }

        public void MultiMixerAddSink(IMediaMultiMixer multi_mixer)
        {
            // The sink is named "CaptureSink." plus the uid and reads from the queue sync node,
            // not from the gain node.
            MediaSink = multi_mixer.AddSink(string.Format("CaptureSink.{0}", _uid));
            MediaSink.SetMediaSource(_mediaCaptureQueueSyncNode);
        }

        public void Start()
        {
            if (_mediaCaptureUdp != null)
            {
                _mediaCaptureUdp.Start();
            }
        }
        public void Stop()
        {
            if (_mediaCaptureUdp != null)
            {
                _mediaCaptureUdp.Stop();
            }
        }

        public uint InputSampleFrequencyEstimation
        {
            get 
            { 
                // Reports 0 instead of an estimate when no capture object exists.
                return _mediaCaptureUdp != null ? _mediaCaptureUdp.SampleFrequencyEstimation : 0; }
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls return at once, so no part is disposed twice.
            if (_isDisposed) return;
            _isDisposed = true;
            // Stacked using statements dispose in reverse order, MediaSink first and the gain node
            // last. A null MediaSink, left when MultiMixerAddSink was never called, is skipped.
            using (GainUdpCapture)
            using (CaptureUdp)
            using (MediaCaptureQueueSyncNode)
            using (_mediaCaptureDecoder)
            using (_decoderNode)
            using (MediaSink)
            {}
        }
    }
}
