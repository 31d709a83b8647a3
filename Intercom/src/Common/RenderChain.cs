using System.Linq;
using System.Net;
using TORBEVIA.Core;
using TORBEVIA.Media;

namespace Intercom.Common
{
    /// <summary>
    ///     Represents the chain of related to a player devices
    /// </summary>
    public class RenderChain : System.IDisposable
    {
        #region constants

        /// <summary>
        ///     Quantity of samples per packet
        /// </summary>
        private const int SAMPLES_PER_PACKET = 320;

        /// <summary>
        ///     Sampling frequency
        /// </summary>
        private const uint FREQ = 16000;

        #endregion

        /// <summary>
        ///     User's ID
        /// </summary>
        private readonly string _uid;

        /// <summary>
        ///     Allows changing of audio gain
        /// </summary>
        private readonly IAudioGainNode _gainUdpRender;

        /// <summary>
        ///     Synchronizing with other players
        /// </summary>
        private readonly IMediaQueueSyncNode _mediaRenderQueueSyncNode;

        /// <summary>
        ///     Conducts data encoding
        /// </summary>
        private readonly IMediaEncoder _mediaRenderEncoder;

        /// <summary>
        ///     Reads data to media stream and encodes according to the specified format
        /// </summary>
        private readonly IStreamProcessorNode _encoderNode;

        /// <summary>
        ///     Source audio output
        /// </summary>
        private readonly IMediaRenderUdp _mediaRenderUdp;

        /// <summary>
        ///     Base source of audio for multi-mixer 
        /// </summary>
        public IAudioGainNode GainUdpRender
        {
            get { return _gainUdpRender; }
        }

        /// <summary>
        ///     Provides synchronizing of audio between players
        /// </summary>
        public IMediaQueueSyncNode MediaRenderQueueSyncNode
        {
            get { return _mediaRenderQueueSyncNode; }
        }

        /// <summary>
        ///     Client's destination
        /// </summary>
        public IMediaRenderUdp RenderUdp
        {
            get { return _mediaRenderUdp; }
        }

        /// <summary>
        ///     Receiver of multi-mixing source 
        /// </summary>
        public IMediaSource MultiMixerRenderSource { get; private set; }

        /// <summary>
        ///     Initial queue size for player
        /// </summary>
        private readonly MediaTime _queueSize = new MediaTime();

        /// <summary>
        ///     Interval of receipt of package
        /// </summary>
        private readonly MediaTime _sampleDuration = new MediaTime(SAMPLES_PER_PACKET, 1, FREQ);

        /// <summary>
        ///     Indication is made for object disposal
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        ///     Initializes a new instance of  <see cref="RenderChain" /> class.
        /// </summary>
        /// <param name="uid">User's ID</param>
        /// <param name="media_system">The media system.</param>
        /// <param name="debug_log">The debug log.</param>
        /// <param name="format">Formatting audio information for a message</param>
        public RenderChain(string uid,
                           IMediaSystem media_system, IDebugLog debug_log, IAudioFormat format)
        {
            _uid = uid;
            // All nodes of the chain share the name "Render.<uid>", for example "Render.42".
            var afp = new CreatingParams(string.Format("Render.{0}", uid));

            _gainUdpRender = media_system.CreateAudioGainNode(afp);

            _mediaRenderQueueSyncNode = new MediaQueueSyncNode(media_system, debug_log, afp);

            // encoders
            var encoder_infoes = media_system.GetItemsInfo<IMediaEncoderInfo>();
            // Takes the first registered encoder. First throws when none is registered.
            var encoder_info = encoder_infoes.First();
            _mediaRenderEncoder = media_system.CreateItem<IMediaEncoderInfo, IMediaEncoder>(encoder_info, afp);
            // Encodes to the format given by the caller.
            _encoderNode = media_system.CreateEncoderNode(_mediaRenderEncoder, format, afp);

            // captures udp-render
            _mediaRenderUdp = media_system.CreateUdpRender(afp);
        }

        /// <summary>
        ///     Sets the source from which further reading will take place.  
        /// </summary>
        /// <param name="source">Source audio output</param>
        public void SetSources(IMediaSource source)
        {
            // The queue reads from the gain node, while the encoder reads from the source passed
            // in.
            _mediaRenderQueueSyncNode.SetMediaSource(GainUdpRender);
            _encoderNode.SetMediaSource(source);
        }

        /// <summary>
        ///     Sets the source for multi-mixing. 
        /// </summary>
        /// <param name="multi_mixer">Source audio writer for merge mixer </param>
        /// <param name="items_in_queue">Number of records in the current queue </param>
        public void MultiMixerAddSource(IMediaMultiMixer multi_mixer, int items_in_queue)
        {
            // The mixer source is named "RenderSource.<uid>". Each call adds another source and
            // replaces the stored one.
            MultiMixerRenderSource = multi_mixer.AddSource(string.Format("RenderSource.{0}", _uid));
            GainUdpRender.SetMediaSource(MultiMixerRenderSource);
            // The queue starts from a zero size and holds up to items_in_queue packets. For
            // example, 5 gives 1600 samples, 100 ms at 16 kHz, with a 20 ms step.
            _mediaRenderQueueSyncNode.Init(_queueSize,
                new MediaTime(SAMPLES_PER_PACKET*items_in_queue, 1, FREQ),
                _sampleDuration);
            // The mixer becomes the sync source of the queue.
            multi_mixer.AddSyncTarget(_mediaRenderQueueSyncNode);
        }

        /// <summary>
        ///     Creates a new media render, sets source of media with the specified endpoint reservation.
        /// </summary>
        /// <param name="client_data">Client data</param>
        /// <param name="in_stream">Input audio stream</param>
        /// <param name="send_local_end_point">Local network endpoint to which players send information</param>
        public void SetMediaRender(IntercomClientData client_data, IMediaStream in_stream,
                                   IPEndPoint[] send_local_end_point)
        {
            var endpoint = client_data.ClientEndPoint;
            // Throws when the client address and port give no endpoint.
            if (endpoint == null)
                throw new System.ArgumentException();
            // send_local_end_point must hold at least one item. With exactly two, the second is
            // the local end of a reserve path to the same client endpoint. Other lengths leave the
            // extra items unused.
            _mediaRenderUdp.Init(endpoint, send_local_end_point[0]);
            if (send_local_end_point.Length == 2)
                _mediaRenderUdp.Reserve(endpoint, send_local_end_point[1]);

            _encoderNode.InStream = in_stream;
            _mediaRenderUdp.SetMediaSource(_encoderNode);
        }

        /// <summary>
        ///     Launches media render
        /// </summary>
        public void Start()
        {
            if (_mediaRenderUdp != null)
            {
                _mediaRenderUdp.Start();
            }
        }

        /// <summary>
        ///     Stops media render
        /// </summary>
        public void Stop()
        {
            if (_gainUdpRender != null)
                _gainUdpRender.Reset();

            if (_mediaRenderUdp != null)
            {
                _mediaRenderUdp.Reset();
                _mediaRenderUdp.Stop();
            }
        }

        /// <summary>
        ///     Frees occupied by sources memory
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            // Nested using disposes in reverse order: MultiMixerRenderSource first, the gain node
            // last. A MultiMixerRenderSource that is still null, because MultiMixerAddSource was
            // never called, is skipped.
            using (GainUdpRender)
            using (MediaRenderQueueSyncNode)
            using (_mediaRenderEncoder)
            using (_encoderNode)
            using (RenderUdp)
            using (MultiMixerRenderSource)
            {
            }
        }
    }
}
