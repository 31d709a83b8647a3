using System;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Intercom.Common.Data;
using NetHelpers.Unix;
using UDPHelper;

namespace Intercom.Common
{
    /// <summary>
    ///     Handles audio connection for client
    /// </summary>
    public class AudioConnect : AudioClientConnect
    {
        #region private

        /// <summary>
        ///     Writes the uploaded audio into a file
        /// </summary>
        private IMediaFileWriterNode _fileWriterUdpRender;

        /// <summary>
        ///     Writes the downloaded audio into a file
        /// </summary>
        private IMediaFileWriterNode _fileWriterUdpCapture;

        /// <summary>
        ///     Provides synchronization queue for the received audio
        /// </summary>
        private IMediaQueueSyncNode _mediaCaptureQueueSyncNode;

        /// <summary>
        ///     Sends audio to the server over UDP
        /// </summary>
        private IMediaRenderUdp _mediaRenderUdp;

        /// <summary>
        ///     Receives audio from the server over UDP
        /// </summary>
        private IMediaCaptureUdp _mediaCaptureUdp;

        /// <summary>
        ///     Provides audio
        /// </summary>
        private IMediaRender _render;

        /// <summary>
        ///     Indication is made for files record
        /// </summary>
        private readonly bool _writeFiles;

        // static it is important!
        // if exist UDP downloaded and UDP uploading to same device - all subsystem uses one time source.
        // if exist UDP downloaded and UDP uploading to other device - subsystem uses individual timers each device stream.
        private static MediaSyncSourceHrt _mediaSyncSourceHrt;

        #endregion

        #region event handling

        /// <summary>
        ///     Fires when connection to server was lost
        /// </summary>
        public event EventHandler<EventArgs> ConnectionError;

        #endregion

        /// <summary>
        ///     Indicates ability to connection
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // After Dispose this always reports false, whatever the last stream state was.
                if (_isDisposed)
                    return false;
                else
                    return _isConnected;
            }
        }

        /// <summary>
        ///     Executes queued callbacks
        /// </summary>
        private readonly QueueFunctionExecutor _queueExecutor =
            QueueFunctionExecutorPool.QueueFunctionExecutor.GetFunctionExecutor("Intercom.Client");

        /// <summary>
        ///     Indication is made for connection lost
        /// </summary>
        private bool _isConnected = true;

        /// <summary>
        ///     Indication is made for object disposal
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        ///     Instantiates a new instance of  <see cref="AudioConnect" /> class.
        /// </summary>
        /// <param name="media_system">The media system.</param>
        /// <param name="debug_log">The debug log.</param>
        /// <param name="write_files">Indication is made for record into a file</param>
        public AudioConnect(IMediaSystem media_system, IDebugLog debug_log, bool write_files)
            : base(media_system, debug_log)
        {
            _writeFiles = write_files;
        }

        /// <summary>
        ///     Forms synchronization time as the packet duration multiplied by the given number
        /// </summary>
        /// <param name="multiple">Quantity of packets</param>
        /// <returns>Time of synchronization</returns>
        private static MediaTime MediaTime(int multiple)
        {
            // Example: multiple 3 gives 960 samples at 16000 Hz, which is 60 ms. One packet,
            // multiple 1, is 20 ms.
            return new MediaTime(SAMPLES_PER_PACKET*multiple, 1, FREQ);
        }

        /// <summary>
        ///     Launches client
        /// </summary>
        public void StartClient()
        {
            // input/output
            if (_mediaCaptureUdp != null)
                _mediaCaptureUdp.Start();

            // Either node may not exist yet. Only the nodes already created are started.
            if (_mediaRenderUdp != null)
                _mediaRenderUdp.Start();
        }

        /// <summary>
        ///     Creates the streaming extraction from one place to another using specified parameters
        /// </summary>
        /// <param name="source">Source allowing audio samples output to the system</param>
        /// <param name="uid">User's ID</param>
        /// <param name="client_data">Customer's data</param>
        private void CreateUploadingStream(IMediaSource source, string uid, IntercomClientData client_data)
        {
            // encoders
            var encoder_node = GetEncoder(MediaSystem, source, OuterFormat);
            // Every node created goes into Nodes so that base Dispose releases it.
            Nodes.Add(encoder_node);

            // pack-node
            var pack_node = MediaSystem.CreateAudioPackNode(null);
            Nodes.Add(pack_node);
            pack_node.SetMediaSource(encoder_node);
            // 640 bytes hold 320 16-bit mono samples of OuterFormat, which is 20 ms at 16 kHz.
            pack_node.BufferSize = SAMPLES_PER_PACKET*2; // !!! 640 = 320(SAMPLES_PER_PACKET) * 2(bytes per sample)

            // render UDP
            _mediaRenderUdp = MediaSystem.CreateUdpRender(client_data.MixerAddress, client_data.MixerPort, IPEndPointExt.Any, Create(uid));
            Nodes.Add(_mediaRenderUdp);

            // no needs synchronization - usually only one communicator only
            // synchronization is needed for more then logical one source
            // or if one player output stream is used by more than physical
            // one user (consumer) - it happens when 2 or more phones are used
            // for one account

            // randezvous
            if (!string.IsNullOrEmpty(client_data.MixerAddressReserve) && client_data.MixerPortReserve != -1)
            {
                // The reserve is set only when both the address and the port are given. A port of
                // -1 marks no reserve.
                var other_endpoint = IPEndPointExt.Create(client_data.MixerAddressReserve,
                    client_data.MixerPortReserve);
                // If no endpoint can be built from the reserve data, the reserve is skipped
                // without an error.
                if (other_endpoint != null)
                    _mediaRenderUdp.Reserve(other_endpoint, IPEndPointExt.Any);
            }
            _mediaRenderUdp.SetMediaSource(pack_node);

            // A Stopped or Invalid state marks the connection lost and raises ConnectionError.
            _mediaRenderUdp.StateChanged += UdpNodeStateChanged;
        }

        /// <summary>
        ///     Creates a streaming output to high-resolution timer
        /// </summary>
        /// <param name="source">Source allowing audio samples output to the system</param>
        /// <param name="uid">User's ID</param>
        /// <param name="client_data">Customer's data</param>
        private void CreateUploadingStreamHrt(IMediaSource source, string uid, IntercomClientData client_data)
        {
            CreateUploadingStream(source, uid, client_data);

            // SYNC hrt exists objects only until they need.

            // init synchro as usual...
            using (new DbgLock(_mediaSyncSourceHrtLock))
            {
                // The sync source is static and shared by every AudioConnect. The first uploader
                // creates it and starts it with a one-packet (20 ms) period, and later uploaders
                // only add their render as a target. Dispose stops it when the last target leaves.
                // The static lock serialises creation and removal across instances.
                if (_mediaSyncSourceHrt == null)
                {
                    _mediaSyncSourceHrt = new MediaSyncSourceHrt(DebugLog, null);
                    _mediaSyncSourceHrt.Start(MediaTime(0), MediaTime(1));
                }
                _mediaSyncSourceHrt.AddSyncTarget(_mediaRenderUdp);
            }
        }

        /// <summary>
        ///     Creates the streaming extraction from one place to another using specified parameters
        /// </summary>
        /// <param name="source">Source allowing audio samples output to the system</param>
        /// <param name="ip_upload">IP address</param>
        /// <param name="port_upload">Port </param>
        /// <param name="uid">User's ID</param>
        public void CreateUploadingStream(IMediaSource source, string ip_upload, int port_upload, string uid)
        {
            var client_data = new IntercomClientData
            {
                MixerAddress = ip_upload,
                MixerPort = port_upload
            };
            // This overload sets no reserve and no shared timer, and the render is paced by the
            // capture node instead. CreateDownloadingSource must have run first, or
            // _mediaCaptureUdp is null.
            CreateUploadingStream(source, uid, client_data);

            // synchronizate capture-render
            _mediaCaptureUdp.AddSyncTarget(_mediaRenderUdp);
        }

        /// <summary>
        ///     Creates a dummy audio source and send it to server as valid users data - provides debugging.
        /// </summary>
        /// <param name="ip_upload">IP address</param>
        /// <param name="port_upload">Port</param>
        /// <param name="uid">User's ID</param>
        public void CreateFakeUploadingStream(string ip_upload, int port_upload, string uid)
        {
            var client_data = new IntercomClientData
            {
                MixerAddress = ip_upload,
                MixerPort = port_upload
            };
            // The name "None" picks the zero-amplitude sine source, so the mixer receives silence
            // in valid packets.
            var source = ChooseSource(new CommonInfo("None", "None", "None"), null);
            CreateUploadingStreamHrt(source, uid, client_data);
        }

        /// <summary>
        ///     Creates a new wave-out device - send audio into the system
        /// </summary>
        /// <param name="clt">Client.</param>
        /// <param name="dev_source_info">The dev source information.</param>
        /// <param name="client_data">The client data.</param>
        /// <param name="file_to_loop">The file to loop.</param>
        public void StartUploadingStream(IIntercomDeviceInfo clt,
            IMediaCaptureInfo dev_source_info, IntercomClientData client_data, string file_to_loop = null)
        {
            // With no capture device, no upload stream is built and the call does nothing.
            if (dev_source_info == null) return;

            var source = ChooseSource(dev_source_info, file_to_loop);
            // An empty ClientId falls back to the device id.
            var uid = string.IsNullOrEmpty(client_data.ClientId) ? clt.DeviceId : client_data.ClientId;
            // When recording is on, the upload writer sits between the source and the encoder.
            var source2 = StartWriteFilesIfNeeded(uid, source);

            CreateUploadingStreamHrt(source2, uid, client_data);
            _mediaRenderUdp.Start();
        }

        /// <summary>
        ///     Creates a processor node which allows reading of media streams which are processed with a help of codec.
        /// </summary>
        /// <param name="media_source">The source provider data.</param>
        /// <param name="audio_format">The audio format.</param>
        /// <returns>
        ///     A new instance of <see cref="IStreamProcessorNode" /> class
        /// </returns>
        public IStreamProcessorNode HtmlEncoderNode(IMediaSource media_source, AudioFormat audio_format)
        {
            return GetEncoder(MediaSystem, media_source, audio_format);
        }

        /// <summary>
        ///     Creates a new wave-in device - get audio from server
        /// </summary>
        /// <param name="uid">User's ID</param>
        /// <param name="ip">IP address</param>
        /// <param name="port">Port</param>
        /// <returns>
        ///     A new instance of <see cref="IMediaSource" /> class
        /// </returns>
        public IMediaSource CreateDownloadingSource(string uid, string ip, int port)
        {
            // udp capture parameters
            var rtp_udp_pars = new InitUdpCaptureParams
            {
                AvgQueuePackets = 6,
                MaxQueuePackets = 12,
                PacketTimeoutRel = 2.5,
                StreamLostPackets = 30
            };
            // At 20 ms per packet, 6 and 12 queued packets are 120 ms and 240 ms, and 30 packets
            // are 600 ms.
            return CreateDownloadingSource(uid, ip, port, rtp_udp_pars);
        }


        /// <summary>
        ///     Created by selecting of source which can provide audio samples, decoder
        ///     and using of synchronization nodes to read data from specific endpoint
        /// </summary>
        /// <param name="uid">User's ID</param>
        /// <param name="ip">IP address</param>
        /// <param name="port">Port</param>
        /// <param name="rtp_udp_pars">Parameters for RTP/UDP transport</param>
        /// <returns>Source audio samples</returns>
        private IMediaSource CreateDownloadingSource(string uid, string ip, int port, InitUdpCaptureParams rtp_udp_pars)
        {
            // console-to-input capture-udp-line parameters
            var dev_cap_udp_pars = new UdpCaptureEndpoints
            {
                IPString = ip,
                Port = port,
                Format = OuterFormat,
                SamplesPerPacket = SAMPLES_PER_PACKET
            };

            // Each call replaces _mediaCaptureUdp. The previous node stays in Nodes and is
            // disposed from there.
            _mediaCaptureUdp = MediaSystem.CreateUdpCapture(Create(uid));
            Nodes.Add(_mediaCaptureUdp);
            // A failed Init throws. Nodes created up to this point are already in Nodes and are
            // released by Dispose.
            if (!_mediaCaptureUdp.Init(rtp_udp_pars, dev_cap_udp_pars))
                throw new Exception("Can not initialize UdpCapture.");

            // decoders
            var decoder_node = GetDecoder(MediaSystem, _mediaCaptureUdp, InternalFormat);
            Nodes.Add(decoder_node);

            // The capture node becomes the sync source of this queue, so the queue runs at the
            // pace packets arrive.
            _mediaCaptureQueueSyncNode = new MediaQueueSyncNode(MediaSystem, DebugLog, null);
            Nodes.Add(_mediaCaptureQueueSyncNode);
            _mediaCaptureQueueSyncNode.SetMediaSource(decoder_node);

            // synchronizate capture-queue
            _mediaCaptureUdp.AddSyncTarget(_mediaCaptureQueueSyncNode);

            // handle stream state changed
            _mediaCaptureUdp.RtpStreamStateChanged += UdpCaptureOnRtpStreamStateChanged;
            _mediaCaptureUdp.StateChanged += UdpNodeStateChanged;

            // Queue bounds are 3 packets (60 ms) and 5 packets (100 ms), with a one-packet (20 ms)
            // step.
            _mediaCaptureQueueSyncNode.Init(MediaTime(3), MediaTime(5), MediaTime(1));
            // The download recording takes the audio after the queue and before packing.
            var source = StartDownloadWriteFilesIfNeeded(uid, _mediaCaptureQueueSyncNode);

            // pack-node
            var pack_node = MediaSystem.CreateAudioPackNode(null);
            Nodes.Add(pack_node);
            pack_node.SetMediaSource(source);
            return pack_node;
        }

        /// <summary>
        ///     Creates a new wave-in device - get audio from server
        /// </summary>
        /// <param name="clt">Customer's parameters</param>
        /// <param name="dev_render_info">Storage Device</param>
        /// <param name="unit_id">User's ID</param>
        /// <param name="success_ip">IP address</param>
        public void StartDownloadingStream(IIntercomDeviceInfo clt, IMediaRenderInfo dev_render_info,
                                           string unit_id, string success_ip)
        {
            if (dev_render_info == null) return;

            _render = ChooseRender(dev_render_info);

            var uid = string.IsNullOrEmpty(unit_id) ? clt.DeviceId : unit_id;
            // udp capture parameters
            var rtp_udp_pars = new InitUdpCaptureParams();
            // Default capture parameters are used here, unlike the set values in the public
            // CreateDownloadingSource.
            var source2 = CreateDownloadingSource(uid, success_ip, clt.PortData, rtp_udp_pars);

            // The render starts before the capture begins receiving.
            _render.SetMediaSource(source2);
            _render.Start();
            _mediaCaptureUdp.Start();
        }

        /// <summary>
        ///     Chooses a new play device on the host machine
        /// </summary>
        /// <param name="dev_render_info">Playing device</param>
        /// <returns>Render, playing sound</returns>
        private IMediaRender ChooseRender(IMediaRenderInfo dev_render_info)
        {
            IMediaRender retval;
            // render
            switch (dev_render_info.Name)
            {
                // The name "None" gives a fake render instead of a device render.
                case "None":
                    retval = MediaSystem.CreateFakeRender();
                    Nodes.Add(retval);
                    break;
                default:
                    retval = MediaSystem.CreateItem<IMediaRenderInfo, IMediaRender>(dev_render_info, null);
                    Nodes.Add(retval);
                    break;
            }
            return retval;
        }

        /// <summary>
        ///     Chooses a source for outgoing device client's audio
        /// </summary>
        /// <param name="dev_source_info">Source capture device </param>
        /// <param name="file_path">Path to a file</param>
        /// <returns>Source outgoing audio</returns>
        private IMediaSource ChooseSource(IMediaCaptureInfo dev_source_info, string file_path)
        {
            IMediaSource retval;

            // encoders...
            switch (dev_source_info.Name)
            {
                // Amplitude 0 gives silence at 16 kHz mono.
                case "None":
                    // create new sinusoid media source
                    retval = new SinusMediaSource(DebugLog, FREQ, 1, 0.0f, 0,
                        new CreatingParams("Empty sinus"));
                    Nodes.Add(retval);
                    break;
                // Amplitude 0.5 at 440 Hz gives an audible test tone.
                case "Sinus":
                    // create new sinusoid media source
                    retval = new SinusMediaSource(DebugLog, FREQ, 1, 0.5f, 440,
                        new CreatingParams("Sinus"));
                    Nodes.Add(retval);
                    break;
                case "File":
                    // create new reader from file
                    var reader0 = MediaSystem.CreateMediaReaderWithDecoder(file_path, MediaReaderType.File, InternalFormat);
                    Nodes.Add(reader0);
                    var loop0 = MediaSystem.CreateMediaLoopNode();
                    Nodes.Add(loop0);
                    loop0.SetMediaSource(reader0);
                    retval = loop0;
                    break;
                default:
                    // using microphone
                    var dev_capture =
                        MediaSystem.CreateItem<IMediaCaptureInfo, IMediaCapture>(dev_source_info, null);
                    Nodes.Add(dev_capture);

                    // The capture rate is the first offered rate whose denominator is 16000, and
                    // the encoding is the one at index 1. A device that offers neither makes this
                    // block throw.
                    var availableCaps = dev_capture.GetAudioCapabilities();

                    // the start format depends
                    var start_fmt = new AudioCaps
                    {
                        RequiredAudioFormat = new AudioFormat(
                            availableCaps.RangeMediaSamples.First(c => c.Key.Den == FREQ).Key,
                            1,
                            availableCaps.AudioEncodings[1], 32, 0)
                    };
                    dev_capture.InitAudio(start_fmt);

                    // The device is started as soon as it is created, not by StartClient.
                    dev_capture.Start();
                    retval = dev_capture;
                    break;
            }
            return retval;
        }

        /// <summary>
        ///     Starts write of media-files
        /// </summary>
        /// <param name="uid">User's ID</param>
        /// <param name="source">File source</param>
        /// <returns>File source</returns>
        private IMediaSource StartWriteFilesIfNeeded(string uid, IMediaSource source)
        {
            // When recording is off, the source is returned unchanged.
            if (!_writeFiles) return source;

            _fileWriterUdpRender = MediaSystem.CreateMediaFileWriterNode(null, null);
            Nodes.Add(_fileWriterUdpRender);
            _fileWriterUdpRender.SetMediaSource(source);

            // The name is the uid, then the local time as yyyy MM dd HH_mm_ss, then _Upload.wav. A
            // failed Init throws.
            if (_fileWriterUdpRender.Init(string.Format("{0}_{1:yyyy MM dd HH_mm_ss}_Upload.wav", uid, DateTime.Now),
                null))
                _fileWriterUdpRender.Start();
            else
                throw new InvalidOperationException("Can't create FileWriterNode.");
            // The writer is returned so the upload chain reads through it.
            return _fileWriterUdpRender;
        }

        /// <summary>
        ///     Writes the audio received by the client into a file
        /// </summary>
        /// <param name="uid">User's ID</param>
        /// <param name="source">Source audio output</param>
        /// <returns>Source audio output</returns>
        private IMediaSource StartDownloadWriteFilesIfNeeded(string uid, IMediaSource source)
        {
            if (!_writeFiles) return source;

            // Same naming as the upload file, ending in _Download.wav. GetMediaWriter formats this
            // name again, so a brace in uid makes it throw.
            var str = string.Format("{0}_{1:yyyy MM dd HH_mm_ss}_Download.wav", uid, DateTime.Now);
            _fileWriterUdpCapture = GetMediaWriter(MediaSystem, str, source);
            _fileWriterUdpCapture.Start();
            Nodes.Add(_fileWriterUdpCapture);
            return _fileWriterUdpCapture;
        }

        /// <summary>
        ///     Things happens when state of UDP, for example - start recording or recording is ended.
        /// </summary>
        /// <param name="sender">The object source</param>
        /// <param name="media_transport_state">State of the media transport</param>
        private void UdpNodeStateChanged(object sender, MediaTransportState media_transport_state)
        {
            switch (media_transport_state)
            {
                // Invalid and Stopped both count as a lost connection. All other states are
                // ignored.
                case MediaTransportState.Invalid:
                case MediaTransportState.Stopped:
                    _isConnected = false;
                    // The event is raised through the queue executor at low priority. _isConnected
                    // is never set back to true.
                    if (ConnectionError != null)
                        _queueExecutor.RegisterCallBack(new EventHandlerCallBack<EventArgs>
                            (ConnectionError, this, null),
                            ActionPriority.Low);
                    break;
            }
        }

        /// <summary>
        ///     Things happens when state of UDP changes.
        /// </summary>
        /// <param name="sender">Object source</param>
        /// <param name="rtp_stream_state_type">State of the RTP stream </param>
        private void UdpCaptureOnRtpStreamStateChanged(object sender, RtpStreamStateType rtp_stream_state_type)
        {
            switch (rtp_stream_state_type)
            {
                // Present does not restore _isConnected once it is lost.
                case RtpStreamStateType.Present:
                    break;
                case RtpStreamStateType.Absent:
                case RtpStreamStateType.Closed:
                    _isConnected = false;
                    if (ConnectionError != null)
                        _queueExecutor.RegisterCallBack(new EventHandlerCallBack<EventArgs>
                            (ConnectionError, this, null),
                            ActionPriority.Low);
                    break;
            }
        }

        #region Implementation of IDisposable

        /// <summary>
        ///     Releases occupied resources
        /// </summary>
        public override void Dispose()
        {
            // A second call returns at once. The flag is set before cleanup, so IsConnected
            // already reports false while cleanup runs.
            if (_isDisposed)
                return;

            _isDisposed = true;

            using (new DbgLock(this))
            {
                try
                {
                    // Nodes are stopped and detached from their sync targets before base Dispose
                    // disposes them.
                    if (_mediaCaptureUdp != null)
                    {
                        _mediaCaptureUdp.Stop();
                        foreach (var syncTarget in _mediaCaptureUdp.SyncTargets.ToArray())
                            _mediaCaptureUdp.DelSyncTarget(syncTarget);
                    }

                    if (_mediaRenderUdp != null)
                    {
                        _mediaRenderUdp.Stop();

                        using (new DbgLock(_mediaSyncSourceHrtLock))
                        {
                            if (_mediaSyncSourceHrt != null)
                            {
                                // This render is removed from the shared timer. When no targets
                                // remain, the timer is stopped and the static is cleared, so the
                                // next uploader creates a new one.
                                _mediaSyncSourceHrt.DelSyncTarget(_mediaRenderUdp);
                                // if was no connected clients -> HrtSync can be deleted and system has no more tic-tac.
                                if (!_mediaSyncSourceHrt.SyncTargets.Any())
                                {
                                    _mediaSyncSourceHrt.Stop();
                                    _mediaSyncSourceHrt = null;
                                }
                            }
                        }
                    }

                    if (_render != null)
                        _render.Stop();

                    // Releases the executor that was obtained under the same name in the field
                    // initializer.
                    QueueFunctionExecutorPool.QueueFunctionExecutor.ReleaseFunctionExecutor("Intercom.Client");
                    base.Dispose();

                    if (_mediaCaptureUdp != null)
                    {
                        _mediaCaptureUdp.RtpStreamStateChanged -= UdpCaptureOnRtpStreamStateChanged;
                        _mediaCaptureUdp.StateChanged -= UdpNodeStateChanged;
                    }
                    if (_mediaRenderUdp != null)
                    {
                        _mediaRenderUdp.StateChanged -= UdpNodeStateChanged;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the rest of the cleanup and is only logged.
                    DbgLogStream.WriteException(ex, null, "Dispose");
                }
            }
        }

        #endregion

        #region locks

        /// <summary>
        ///     Blocks sync
        /// </summary>
        private static readonly object _mediaSyncSourceHrtLock = new object();

        #endregion
    }
}
