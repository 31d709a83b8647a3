/*
 * Builds and tears down an audio chain around one mixer. Audio arriving on a UDP capture is
 * decoded into one mixer sink, and a tone sink and a silent sink feed the same mixer. The mixer's
 * output source is queued, encoded and sent by a UDP render whose packets pass through a
 * corruptor. The mixer and corruptor live as long as the object, while Restart rebuilds everything
 * else after DisposeChain undoes the previous wiring. Capture stops, failures and absent streams
 * are raised as AudioConnectionError on the given dispatcher.
 */
namespace Intercom.TestWizard.Model
{
	using System;
	using System.Linq;
	using System.Windows.Threading;

	using TORBEVIA.Core;
	using TORBEVIA.Diagnostics;
	using TORBEVIA.Media;

	using UDPHelper;

	public class AudioChain : IDisposable
	{
        public readonly TORBEVIA.Media.IMediaMultiMixer Multimixer;
        
		private readonly IMediaSystem _mediaSystem;
		private readonly IDebugLog _dbgLog;
        public IMediaCaptureUdp UdpCapture;
        public MediaRenderUdp UdpRender;

	    private IStreamProcessorNode encoderNode;
	    private IStreamProcessorNode decoderNode;
	    private IMediaQueueSyncNode queueNode;

        public IMediaSource MixerOut;
        public IMediaSink SinkSinus;
        public IMediaSink SinkFromUdpCapture;
        public IMediaSink SinkSilence;

        private readonly Dispatcher _dispatcher;

        public event EventHandler AudioConnectionError;

		private readonly object _sync = new object();
		public readonly UdpCorruptor UdpCorruptor = new UdpCorruptor();
		/// <summary>
		/// Starts true, so the DisposeChain call in the first Restart returns at once; it is false
		/// only while a built chain exists.
		/// </summary>
		private bool _chainDisposed = true;

		public AudioChain(IDebugLog dbg_log, IMediaSystem media_system, Dispatcher dispatcher)
		{
            _dispatcher = dispatcher;
			_dbgLog = dbg_log;
			_mediaSystem = media_system;

		    this.Multimixer = media_system.CreateMediaMultiMixer(new CreatingParams("[Intercom.TestWizard] Multimixer"));

            // Mixer format is 16000 Hz mono 32-bit float, so 16000 × 32 × 1 = 512000 bits per
            // second.
            IAudioFormat fmt = new AudioFormat(16000, 1, "pcm.float.le", 32, 512000);
            
            // 320 sampling periods at 16000 Hz is 20 ms, matching the 320 samples per packet that
            // CreateUdpCapture configures.
            this.Multimixer.Init(fmt, new MediaTime(320, fmt.SamplingPeriod));
            this.UdpCorruptor.RegularCorruptionType = CorruptionType.Off;
            this.UdpCorruptor.RegularCorruptionPeriod = 100;
		}

		/// <summary>
		/// Any previous chain is torn down first, so calling this again with new addresses replaces
		/// the chain rather than adding a second one.
		/// </summary>
		public void Restart(string ip_capture, int port_capture, string file, string ip_upload, int port_upload) {
			this.DisposeChain();

			lock (this._sync) {
                Debug.WriteLine("restart");
                this.MixerOut = this.Multimixer.AddSource("[Intercom.TestWizard] MixerOut");
                this.SinkSinus = this.Multimixer.AddSink("[Intercom.TestWizard] Sinus sink");
                this.SinkSinus.SetMediaSource(new SinusMediaSource(this._dbgLog, 16000, 1, 0.4f, 440, new CreatingParams("Sinus")));

                this.SinkFromUdpCapture = this.Multimixer.AddSink("[Intercom.TestWizard] SinkFromUdpCapture");

                this.SinkSilence = this.Multimixer.AddSink("[Intercom.TestWizard] Silence");
                var silence_creatng_params = new CreatingParams("Silence");
                // The same tone source, with 0 and 0 in place of the 0.4 and 440 used for the tone
                // sink, serves as the silent input.
                this.SinkSilence.SetMediaSource(new SinusMediaSource(this._dbgLog, 16000, 1, 0, 0, silence_creatng_params));

                this.UdpCapture = CreateUdpCapture(this._mediaSystem, new UdpCaptureCreatingParams("[Intercom.TestWizard] UdpCapture", ip_capture, port_capture));
                this.UdpCapture.RtpStreamStateChanged += UdpCaptureOnRtpStreamStateChanged;
                this.UdpCapture.StateChanged += UdpCaptureOnStateChanged;

			    // The decoder converts the capture's 16-bit fixed PCM into the mixer's 32-bit
			    // float format. The predicate picks the decoder whose Id is PcmDecoder, and
			    // GetDecoder throws if there is none.
			    this.decoderNode = GetDecoder(_mediaSystem, this.UdpCapture, new AudioFormat(16000, 1, "pcm.float.le", 32), info => info.Id=="PcmDecoder");

                SinkFromUdpCapture.SetMediaSource(this.decoderNode);

                // The outgoing format matches the capture's 16-bit fixed PCM, so the encoder
                // converts the mixer's float output back for the render.
                var format = new AudioFormat(16000, 1, "pcm.fixed.le", 16);
                // As 107's RenderChain: the mixer's ticks fill a queue, which the render takes at its own pace.
                this.queueNode = new MediaQueueSyncNode(this._mediaSystem, this._dbgLog, null);
                this.queueNode.SetMediaSource(this.MixerOut);
                // The second and third times are 320 × 5 = 1600 samples (100 ms) and 320 samples
                // (20 ms) at 16000 Hz.
                this.queueNode.Init(new MediaTime(), new MediaTime(320 * 5, 1, 16000), new MediaTime(320, 1, 16000));
                encoderNode = GetEncoder(this._mediaSystem, this.queueNode, format);

                this.UdpRender = (MediaRenderUdp)this._mediaSystem.CreateUdpRender(ip_upload, port_upload, IPEndPointExt.Any, new CreatingParams("[Intercom.TestWizard] UdpRender"));
                // Every packet the render sends passes through the shared UdpCorruptor, whose mode
                // the constructor sets to Off.
                this.UdpRender.Corruptor = this.UdpCorruptor;
                this.UdpRender.SetMediaSource(this.encoderNode);

                // Capture timing drives the mixer, and the mixer fills the render's queue. DisposeChain
                // removes both links.
                this.UdpCapture.AddSyncTarget(this.Multimixer);
                this.Multimixer.AddSyncTarget(this.queueNode);

                this.UdpCapture.Start();

                this.UdpRender.Start();
                this._chainDisposed = false;
			}
		}

	    /// <summary>
	    /// Stopped and Failed both raise AudioConnectionError. The event is posted asynchronously
	    /// through the dispatcher, so subscribers run on its thread; other states are ignored.
	    /// </summary>
	    private void UdpCaptureOnStateChanged(object sender, MediaTransportState mediaTransportState) {
	        switch (mediaTransportState) {
	            case MediaTransportState.Stopped:
	            case MediaTransportState.Failed:
	                this._dispatcher.BeginInvoke(
	                    new Action(() => {
	                        if (AudioConnectionError != null) {
	                            AudioConnectionError(this, EventArgs.Empty);
	                        }
	                    }));
	                break;
	        }
	    }

	    /// <summary>
	    /// Only the Absent stream state is reported, in the same way as a stopped or failed
	    /// capture.
	    /// </summary>
	    private void UdpCaptureOnRtpStreamStateChanged(object sender, RtpStreamStateType rtpStreamStateType) {
            switch (rtpStreamStateType) {
                case RtpStreamStateType.Absent:
                    this._dispatcher.BeginInvoke(
                        new Action(() => {
                            if (AudioConnectionError != null) {
                                AudioConnectionError(this, EventArgs.Empty);
                            }
                        }));
                    break;
            }
        }
        
        /// <summary>
        /// The flag is checked and set under the lock, so a second call, or a call before any
        /// Restart, does nothing.
        /// </summary>
        public void DisposeChain() {
			lock (this._sync) {
                if (this._chainDisposed) {
					return;
				}

                Debug.WriteLine("dispose");
                this._chainDisposed = true;
                // Both transports are stopped before their sync links are removed and the nodes
                // they use are disposed.
                this.UdpCapture.Stop();
                this.UdpRender.Stop();
                
                this.UdpCapture.DelSyncTarget(this.Multimixer);
                this.Multimixer.DelSyncTarget(this.queueNode);

				this.Multimixer.SetConnects(Enumerable.Empty<MediaMixerConnect>());
                
                this.Multimixer.RemoveSource(this.MixerOut);

                this.Multimixer.DelSink(this.SinkFromUdpCapture);
                this.Multimixer.DelSink(this.SinkSilence);
                this.Multimixer.DelSink(this.SinkSinus);

                this.MixerOut.Dispose();

                this.SinkSinus.Dispose();
                this.SinkFromUdpCapture.Dispose();
                this.SinkSilence.Dispose();

                this.UdpRender.Dispose();

                this.UdpCapture.Dispose();
                UdpCapture.RtpStreamStateChanged -= UdpCaptureOnRtpStreamStateChanged;
                UdpCapture.StateChanged -= UdpCaptureOnStateChanged;

                // The processing nodes are disposed last, after the render and capture that feed
                // them or read from them.
                decoderNode.Dispose();
                encoderNode.Dispose();
                queueNode.Dispose();
			}
		}

		/// <summary>
		/// Takes the first registered encoder without filtering. First throws if the media system
		/// lists no encoders or the source has no streams.
		/// </summary>
		public static IStreamProcessorNode GetEncoder(IMediaSystem mediaSystem, IMediaSource source, IAudioFormat target_fmt)
		{
			var encoders = mediaSystem.GetItemsInfo<IMediaEncoderInfo>();

			var encoderInfo = encoders.First();
			var encoder = mediaSystem.CreateItem<IMediaEncoderInfo, IMediaEncoder>(encoderInfo, null);

			var encoderNode = mediaSystem.CreateEncoderNode(encoder, target_fmt);
			encoderNode.SetMediaSource(source);
			encoderNode.InStream = source.Streams.First();

			return encoderNode;
		}

        /// <summary>
        /// Picks the first file writer that the predicate accepts, creates a writer node for it and
        /// connects the source; it throws if no writer is accepted.
        /// </summary>
        public static IMediaFileWriterNode GetMediaWriter(
            IMediaSystem media_system,
            IMediaSource source,
            Predicate<IMediaFileWriterInfo> predicate)
        {
            var infos = media_system.GetItemsInfo<IMediaFileWriterInfo>();
            var mediaFileWriterInfo = infos.FirstOrDefault(info => predicate(info));

            if (mediaFileWriterInfo == null)
            {
                throw new Exception("Can't find MediaWriter.");
            }

            var node = media_system.CreateMediaFileWriterNode(mediaFileWriterInfo);
            node.SetMediaSource(source);


            return node;
        }


        /// <summary>
        /// Creates the capture and initializes one endpoint at the given address and port. The
        /// endpoint carries 16000 Hz mono 16-bit fixed PCM (256000 bits per second) in 320-sample
        /// packets of 20 ms; a failed Init throws.
        /// </summary>
        public static IMediaCaptureUdp CreateUdpCapture(IMediaSystem media_system, UdpCaptureCreatingParams prms)
        {
            var result = media_system.CreateUdpCapture(prms);
            

            var udpFormat = new AudioFormat(16000, 1, "pcm.fixed.le", 16, 256000);
            var param = new InitUdpCaptureParams();
            var udpEp = new UdpCaptureEndpoints { IPString = prms.IpAddr, Port = prms.Port, Format = udpFormat, SamplesPerPacket = 320 };

            if (!result.Init(param, udpEp))
            {
                throw new Exception("UdpCapture is not initialized!");
            }


            return result;
        }


        /// <summary>
        /// A null predicate takes the first registered decoder, otherwise the first one the
        /// predicate accepts. The node reads the source's first stream, so a source without streams
        /// makes First throw.
        /// </summary>
        public static IStreamProcessorNode GetDecoder(IMediaSystem mediaSystem, IMediaSource source, IMediaFormat format_target, Predicate<IMediaDecoderInfo> predicate)
        {
            IMediaDecoderInfo decoderInfo = null;
            if (predicate == null)
            {
                decoderInfo = mediaSystem.GetItemsInfo<IMediaDecoderInfo>().FirstOrDefault();
            }
            else
            {
                decoderInfo = mediaSystem.GetItemsInfo<IMediaDecoderInfo>().FirstOrDefault(predicate.Invoke);
            }

            if (decoderInfo == null)
            {
                throw new Exception(string.Format("Can't find supported IMediaDecoderInfo"));
            }

            var decoder = mediaSystem.CreateItem<IMediaDecoderInfo, IMediaDecoder>(decoderInfo, null);
            var node = mediaSystem.CreateDecoderNode(decoder, format_target);

            node.SetMediaSource(source);
            node.InStream = source.Streams.First();


            return node;
        }


        /// <summary>
        /// Disposing only tears the chain down, and the DisposeChain guard makes repeated calls
        /// return early.
        /// </summary>
        public void Dispose()
        {
            this.DisposeChain();
        }
    }
}
