/*
 * Receives an audio stream over UDP on a dedicated high-priority thread. It turns each accepted
 * datagram into a sequence-numbered media sample and holds it in a small reorder queue, from which
 * a consumer pulls one packet slot per GetMediaSample call. A private state machine runs on that
 * thread. Its states are wait-first, run-sequence, streaming, check-sync and error, and it is
 * driven by UdpSource events and stopwatch deadlines. It decides when enough is buffered to
 * stream, when to send sync pulses to registered targets, and when to start over. Init must run
 * while stopped and before Start. Transport state and format are guarded by _sync, and queue
 * contents by locking the list itself, always in that order when both are taken.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

using TORBEVIA.Core;
using TORBEVIA.Helpers;
using NetHelpers;


namespace TORBEVIA.Media {

	internal class MediaCaptureUdp: IMediaCaptureUdp {
        /// <summary>
        /// Creates one counter shared by every instance, using double-checked locking on the static
        /// _syncObject. The field is volatile so the unlocked first read sees a fully built object.
        /// </summary>
        private TORBEVIA.Helpers.InstanceCounter CurrentCounter {
            get {
                if (_innerCounter != null)
                    return _innerCounter;
                using (var lck = new DbgLock(_syncObject)) {
                    if (_innerCounter != null)
                        return _innerCounter;
                    _innerCounter = new TORBEVIA.Helpers.InstanceCounter(_debugStream, 100, "MediaCaptureUdp Instances");
                }
                return _innerCounter;
            }
        }

		#region Constructors, Destructors      
		/// <summary>
		/// Throws ArgumentNullException when debugLog or mediaSystem is null; prms may be null,
		/// which gives an empty Name. Sets the default machine tuning, which Init may override: a
		/// long packet timeout of 1.75 packet lengths, a stream counted lost after 10 missed
		/// timeouts, a 300 ms restart timeout, and an average and maximum queue depth of 3 and 5.
		/// </summary>
		public MediaCaptureUdp (IMediaSystem mediaSystem, IDebugLog debugLog, ICreatingParams prms) {
			_isDisposed = false;
			if (debugLog == null || mediaSystem == null)
				throw new ArgumentNullException();

			_mediaSystem = mediaSystem;
			_mediaBufferCache = _mediaSystem.CreateMediaBufferCache(this.GetType().Name);

			Name = (prms != null) ? prms.RuntimeId : string.Empty;

			_debugStream = debugLog.GetStream(string.Format ("{0}.{1}", DebugLogStreamId, Name));
			_debugUdpDataOption = debugLog.GetOption("IntercomUdpData");
			_debugUdpEventsOption = debugLog.GetOption("IntercomUdpEvents");

			_counterTotalPackets = _counterWrongPackets = _counterLatePackets = 0;
			_firstPacketPassed = false;
			_SeqNumber = -1;
			_TimeStamp = -1;

			State = MediaTransportState.Stopped;
			_rtpMachineState = RtpMachineState.stateUnused;
			_rtpStreamState = RtpStreamStateType.Closed;
			_rtpMachineAfterStart = true;
			_rtpMachineTmoBase0 = _rtpMachineTmoBase1 = _rtpMachineTmoBase2 = 0;
			_rtpMachineTimeout = 0;
			_rtpMachineEvent = UdpSource.EventCode.Closed;

			_watchTicksPerSecond = Stopwatch.Frequency;
			_packetTimeoutRel = 1.75;
			_streamLostPackets = 10;
			_restartUndefTimeout = 300;
			_avgQueuePackets = 3;
			_maxQueuePackets = 5;
            _packetQueue = new List<MediaSampleDatagram>(_maxQueuePackets);

			_ipOwnEndpoint = null;
			_ipReserveEndpoint = null;

			_initialAudioFormat = null;
			_initialPacketSampleSize = 0;
			ResetActualAudioFormat();
			_streams = null;
			
            SetCapabilitiesFromFormat(null);

            // The key carries the current stopwatch tick, so instances created at different ticks
            // log under different keys.
            UdpStreamKey = string.Format("RtpCap.{0}", Stopwatch.GetTimestamp());
			_nextCaptureTimeStamp = 0;

			_sync = new object();
			_thread = null;

			_targetsList = new List<IMediaSyncTarget>() { Capacity = 5 };

			// The history ring holds one entry per packet, _estimatorWindowSamples entries in all,
			// and is filled by AdvanceFrequencyEstimator.
			_packetHistory = new PacketHistoryItem[_estimatorWindowSamples];
			ResetFrequencyEstimator();

			_debugStream.WriteDebug (UdpStreamKey, "Constructor");

			_statUdpRecv = new Core.Histogram(_debugStream, UdpStreamKey, "UDP_RECV");
			_statUdpRecv.Setup(Core.HistogramMode.Frequency, 120, _watchTicksPerSecond, 10000, 0, 500);
			_statUdpRecv.SetCounter("EmptySamples", 0);
			_statGenSync = new Core.Histogram(_debugStream, UdpStreamKey, "SYNC_GEN");
			_statGenSync.Setup(Core.HistogramMode.Duration, 120, _watchTicksPerSecond, 10000, 0, 500);
			_statGenSync.EnablePrint = false;

            this.CurrentCounter.OnCreate();
		}

		#endregion  

		#region IMediaCaptureUdp
		/// <summary>
		/// Returns false on an unparsable own address, an unparsable non-empty reserve address, a
		/// port outside 0..65535, a Format that is not an AudioFormat, a rejected format, or when
		/// the capture is not stopped. A null Format leaves the format to be learned from the first
		/// matching packet.
		/// </summary>
		public bool Init (InitUdpCaptureParams par, UdpCaptureEndpoints adr) {
			IPAddress ip_own = null;
			if (adr.IPString == null || !IPAddress.TryParse(adr.IPString, out ip_own))
				return false;
			IPAddress ip_res = null;
			if (!String.IsNullOrEmpty(adr.IpStringReserve) && !IPAddress.TryParse(adr.IpStringReserve, out ip_res))
				return false;
			if (0 > adr.Port || adr.Port > 65535)
				return false;
			if (ip_res != null && 0 > adr.PortReserve || adr.PortReserve > 65535)
				return false;
			// The as-cast gives null for any other IAudioFormat type, which the next check turns
			// into a failure.
			var af = (adr.Format as AudioFormat);
			if (adr.Format != null && af == null)
				return false;

			using (var lck = new DbgLock(_sync)) {
				if (!IsStopped)
					return false;

				// With af null the actual format is left as it is, so _initialAudioFormat takes
				// whatever is current, which is null straight after construction.
				if (af != null && ! SetActualAudioFormat (af, (uint)adr.SamplesPerPacket))
					return false;
				// ResetRtpMachineState restores this pair on every reset. When it is null, each
				// reset drops any format learned from packets.
				_initialAudioFormat = _actualAudioFormat;
				_initialPacketSampleSize = _packetSampleSize;

				_ipOwnEndpoint = new IPEndPoint (ip_own, adr.Port);
				if (ip_res != null && adr.PortReserve != 0)
					_ipReserveEndpoint = new IPEndPoint (ip_res, adr.PortReserve);

				// UDP settings:
				if (par.MaxQueuePackets > 0) {
					_maxQueuePackets = par.MaxQueuePackets;
                    // The queue is guarded by locking the list itself everywhere else, so the
                    // capacity is changed under that same lock.
                    using (var lckm = new DbgLock(_packetQueue)) {
                        _packetQueue.Capacity = _maxQueuePackets;
                    }
                }
                if (par.AvgQueuePackets > 0)
					_avgQueuePackets = par.AvgQueuePackets;
				if (par.PacketTimeoutRel > 0.0)
					_packetTimeoutRel = par.PacketTimeoutRel;
				if (par.StreamLostPackets > 0)
					_streamLostPackets = (uint)par.StreamLostPackets;
				if (par.RestartUndefTimeout > 0)
					_restartUndefTimeout = (uint)par.RestartUndefTimeout;

				// Base0 is the start point for the restart deadline in SetAfterInitTimeout. Note
				// it is set here in Init, not at Start. While _rtpMachineAfterStart is set, the
				// waiting states report Undefined rather than Absent.
				_rtpMachineTmoBase0 = Stopwatch.GetTimestamp();
				_rtpMachineAfterStart = true;
			}

			return true;
		}
		public int MaxQueuePackets {
			get { return _maxQueuePackets; }
		}
		/// <summary>
		/// Maps the machine state to the public stream state. It is Closed with no UdpSource or in
		/// the unused state, and Present while streaming, checking sync or in error. While waiting
		/// or collecting it is Undefined until the first restart timeout fires, and Absent after
		/// that.
		/// </summary>
		public RtpStreamStateType RtpStreamState { 
			get {
				var ret = RtpStreamStateType.Closed;
				if (_udpSource != null) {
					switch (_rtpMachineState) {
					case RtpMachineState.stateUnused:
						break;
					case RtpMachineState.stateStreaming:
					case RtpMachineState.stateCheckSync:
					case RtpMachineState.stateError:	
						ret = RtpStreamStateType.Present;
						break;
					case RtpMachineState.stateWaitFirst:
					case RtpMachineState.stateRunSequence:
						ret = (_rtpMachineAfterStart) ? RtpStreamStateType.Undefined : RtpStreamStateType.Absent;
						break;
					}
				}
				return ret;
			} 
		}
		public event EventHandler<RtpStreamStateType> RtpStreamStateChanged;

		/// <summary>
		/// Returns a copy of the three counters as they stand at the moment of the call.
		/// </summary>
		public UdpCaptureCounters UdpCounters {
			get {
				return new UdpCaptureCounters {
					_counterTotalPackets = _counterTotalPackets,
					_counterLatePackets = _counterLatePackets,
					_counterWrongPackets = _counterWrongPackets
				};
			}
		}
		public void ResetUdpCounters () {
			_counterTotalPackets = _counterLatePackets = _counterWrongPackets = 0;
		}
		/// <summary>
		/// Stays 0 until the estimator window has filled, and returns to 0 on every estimator
		/// reset.
		/// </summary>
		public uint SampleFrequencyEstimation { get { return _sampleFrequencyEstimation; } }
		#endregion

		#region IMediaCapture
		/// <summary>
		/// With a null format the lists and dictionary are left empty. Otherwise each holds exactly
		/// one entry: the encoding, the channel count, and the sampling period with a default
		/// range.
		/// </summary>
		private void SetCapabilitiesFromFormat (IAudioFormat af) {
			_capabilities = new AudioCapabilities();
			_capabilities.AudioEncodings = new List<string>();
			_capabilities.Channels = new List<uint>();
			_capabilities.RangeMediaSamples = new Dictionary<Fractional, RangeMediaSample>();
            if (af != null) {
                _capabilities.AudioEncodings.Add(af.Encoding);
                _capabilities.Channels.Add(af.Channels);
                _capabilities.RangeMediaSamples.Add(af.SamplingPeriod, new RangeMediaSample());
            }
        }

		/// <summary>
		/// Ignores the caps and always reports success.
		/// </summary>
		public bool InitAudio (AudioCaps audio_caps) {
			return true;
		}

		public AudioCapabilities GetAudioCapabilities () {
			return _capabilities;
		}

		/// <summary>
		/// Gives the timestamp of the next sample to be delivered, or a default MediaTime when
		/// stopped or when the format is unknown. The head packet's timestamp is used only when the
		/// head is the very next sequence number. For example, with the cursor at 41 and the head
		/// at 42 with stamp 6720, the position is 6720. If the head is 44, the predicted
		/// _nextCaptureTimeStamp is kept.
		/// </summary>
		public MediaTime CapturePosition {
			get {
                MediaTime ret;
                MediaSampleDatagram nextPacket;
                using (var lck = new DbgLock(_sync)) {
				    if (IsStopped)
                        return new MediaTime();
                    if (_actualAudioFormat == null)
                        return new MediaTime();

				    using (var lckq = new DbgLock(_packetQueue)) {
				        if (_packetQueue.Count > 0) {
				            nextPacket = _packetQueue[0];
				            if (_lastOutPacketSeq + 1 == nextPacket.SeqNumber)
				                _nextCaptureTimeStamp = nextPacket.TimeStamp;
				        }
				    }

                    ret = new MediaTime(_nextCaptureTimeStamp, _actualAudioFormat.SamplingPeriod);
                }

                return ret;
			}
		}

		/// <summary>
		/// Each call while Started moves the output cursor on by one packet slot. If the queue head
		/// is at or below the cursor, it is dequeued and returned. Otherwise a silent buffer of
		/// _packetSampleSize samples is returned at the predicted timestamp, and the head waits.
		/// For example, from cursor 41 the cursor becomes 42: a head of 42 is returned, while a
		/// head of 43 gives silence now and is delivered on the next call. When Paused or stopped,
		/// the call returns InvalidValue and the cursor does not move.
		/// </summary>
		public MediaSample GetMediaSample (IMediaSampleContext context) {
            MediaSampleDatagram dg;
            MediaSample ms;
            using (var lck = new DbgLock(_sync)) {
                if (State == MediaTransportState.Started) {
                    dg = MediaSampleDatagram.InvalidDatagram;
                    using (var lckq = new DbgLock(_packetQueue)) {
                        _lastOutPacketSeq++;
                        if (_packetQueue.Count > 0) {
                            // The >= test lets a head that has fallen behind the cursor still be
                            // delivered, one per call.
                            if (_lastOutPacketSeq >= _packetQueue[0].SeqNumber) {
                                dg = _packetQueue[0];
                                _packetQueue.RemoveAt(0);
                            }
                        }
                    }

                    if (!dg.Valid) {
                        if (_debugUdpDataOption.IsActive)
                            _debugStream.WriteDebug(UdpStreamKey, "GetMediaSample(): return SILENT buffer: Seq={0} Stamp={1} Samples={2}",
                                _lastOutPacketSeq, _nextCaptureTimeStamp, _packetSampleSize);
                        // Without a known format there is no stream, and an invalid sample is
                        // returned.
                        ms = MakeSilentMediaSample((_streams != null) ? _streams[0] : null, _actualAudioFormat, _nextCaptureTimeStamp, _packetSampleSize);
                        _nextCaptureTimeStamp += _packetSampleSize;

                        _statUdpRecv.CancelTime();
                    } else {
                        if (_debugUdpDataOption.IsActive)
                            _debugStream.WriteDebug(UdpStreamKey, "GetMediaSample(): return DATAGRAM data: Seq={0} Stamp={1} Samples={2}",
                                dg.SeqNumber, dg.TimeStamp, dg.NumSamples);
                        // The queue owned the datagram, so the caller gets a clone of its sample
                        // and the datagram itself is disposed.
                        ms = (MediaSample)dg.MediaSample.Clone();
                        dg.Dispose();

                        // Predicts the next timestamp as the end of this packet. For example,
                        // stamp 6720 plus 160 samples gives 6880.
                        _nextCaptureTimeStamp = dg.TimeStamp + dg.NumSamples;
                        _statUdpRecv.BeginTime(dg.PacketTick);
                    }

                    // A waiting packet's own timestamp overrides the prediction, so a jump in
                    // timestamps is followed rather than assumed to be contiguous.
                    using (var lckq = new DbgLock(_packetQueue)) {
                        if (_packetQueue.Count > 0)
                            _nextCaptureTimeStamp = _packetQueue[0].TimeStamp;
                    }

                    return ms;
                }
            }

            if (_debugUdpDataOption.IsActive)
                _debugStream.WriteDebug(UdpStreamKey, "GetMediaSample(): return NULL");
            _statUdpRecv.CancelTime();
            return MediaSample.InvalidValue;
		}

		public IEnumerable<IMediaStream> Streams {
			get { return _streams; }
		}

		public IMediaSeek GetSeeker () {
			return null;
		}
        #endregion

        #region Actual Audio Format
        /// <summary>
        /// Takes _sync. It is reached from the constructor and, through ResetRtpMachineState and
        /// CheckCreateIncomingDatagram, from the receive thread.
        /// </summary>
        private void ResetActualAudioFormat () {
			using (var lck = new DbgLock(_sync)) {
				_actualAudioFormat = null;
				_packetSampleSize = 0;
				_streams = null;
				SetCapabilitiesFromFormat(null);
			}
		}

		/// <summary>
		/// Fails for an undefined format, or for a non-compressed format with a zero packet size.
		/// Compressed formats ignore the given size and use the format's blocking size. On success
		/// the stream array is replaced by a new single stream and the capabilities are rebuilt. It
		/// does not lock: Init calls it under _sync, the receive thread calls it without.
		/// </summary>
		private bool SetActualAudioFormat (AudioFormat af, uint packet_sample_size) {
			if (AudioFormatHelper.AudioFormatType(af) == EAudioFormatType.Undefined)
				return false;
			if (AudioFormatHelper.AudioFormatType(af) == EAudioFormatType.Compressed)
				packet_sample_size = AudioFormatHelper.FormatBlockingSize(af);
			else if (packet_sample_size == 0)
				return false;

			_actualAudioFormat = af;
			_packetSampleSize = packet_sample_size;
			_streams = new IMediaStream[] { new MediaStream(UdpStreamKey, _actualAudioFormat) };

            SetCapabilitiesFromFormat(_actualAudioFormat);
			return true;
		}
		#endregion

		#region Create Samples
		/// <summary>
		/// Copies the payload, meaning the bytes after the datagram header in the shared receive
		/// buffer, into the new sample's buffer. Timestamp and duration are given in the format's
		/// sampling period. The finished sample is attached to _inRtpDatagram.
		/// </summary>
		private void MakeMediaSample (IMediaStream ms, IAudioFormat af, byte[] data) {
			MediaSample mediaSample = new MediaSample(ms, _inRtpDatagram.NumDataBytes, _debugStream.Parent, _mediaBufferCache);

			mediaSample.TimeStamp = new MediaTime(_inRtpDatagram.TimeStamp, af.SamplingPeriod);
			mediaSample.Duration = new MediaTime(_inRtpDatagram.NumSamples, af.SamplingPeriod);

			mediaSample.Buffer.DataSize = (int)_inRtpDatagram.NumDataBytes;
			Marshal.Copy(data, (int)_inRtpDatagram.NumHeaderBytes, mediaSample.Buffer.Data, mediaSample.Buffer.DataSize);
			_inRtpDatagram.MediaSample = mediaSample;
		}

		/// <summary>
		/// The size is BlockAlign times the sample count. For example, a 2-byte block with 160
		/// samples gives 320 zero bytes. Returns InvalidValue without counting when the sample
		/// count is 0 or the format is null.
		/// </summary>
		private MediaSample MakeSilentMediaSample (IMediaStream ms, IAudioFormat af, long sample_pos, uint num_samples) {
			MediaSample ret = MediaSample.InvalidValue;
			if (num_samples > 0 && af != null) {
				uint nbytes = AudioFormatHelper.BlockAlign(af) * num_samples;
				ret = new MediaSample(ms, nbytes, _debugStream.Parent, _mediaBufferCache);

				ret.TimeStamp = new MediaTime(sample_pos, af.SamplingPeriod);
				ret.Duration = new MediaTime(num_samples, af.SamplingPeriod);

				ret.Buffer.DataSize = (int)nbytes;
				ret.Buffer.Data.MemSet(0, ret.Buffer.DataSize);
				_statUdpRecv.IncCounter("EmptySamples");
			}
			return ret;
		}
        #endregion

        #region Start-Stop-Pause
        public MediaTransportState State {
			get { return _transportState; }
			private set { _transportState = value; }
		}
		/// <summary>
		/// Completed counts as stopped, so Init and Start both accept a capture that is Completed.
		/// </summary>
		private bool IsStopped {
			get {
				MediaTransportState state = State;
				if (state == MediaTransportState.Stopped || state == MediaTransportState.Completed)
					return true;
				return false;
			}
		}

		/// <summary>
		/// From Paused it only resumes, leaving the thread alone. From Started it returns false.
		/// From Stopped or Completed it clears the stop request and creates the UdpSource and
		/// thread, from the endpoints set by Init. StateChanged is raised outside the lock, for a
		/// resume as well as a fresh start.
		/// </summary>
		public bool Start () {
			using (var m = new DbgLock(_sync)) {
				switch (State) {
				case MediaTransportState.Paused:
					State = MediaTransportState.Started;
					break;
				case MediaTransportState.Started:
					return false;
				case MediaTransportState.Stopped:
				case MediaTransportState.Completed:
					if (_debugUdpEventsOption.IsActive)
						_debugStream.WriteDebug(UdpStreamKey, "Start request");
					_stopRequest = false;
					StartUdpThread();
					State = MediaTransportState.Started;
					break;
				}
			}
			RaiseStateChanged(MediaTransportState.Started);
			return true;
		}

		/// <summary>
		/// Sets the stop request under the lock. Returns false if a stop is already pending or the
		/// capture is already stopped. The socket is closed outside the lock, because the receive
		/// thread needs _sync to finish. Stopped is raised once StopUdpThread returns, even if its
		/// wait ran out before the thread ended.
		/// </summary>
		public bool Stop () {
			using (var m = new DbgLock(_sync)) {
				if (_stopRequest)
					return false;
				switch (State) {
				case MediaTransportState.Stopped:
				case MediaTransportState.Completed:
					return false;
				case MediaTransportState.Paused:
				case MediaTransportState.Started:
					_stopRequest = true;
					break;
				}
			}
			if (_debugUdpEventsOption.IsActive)
				_debugStream.WriteDebug(UdpStreamKey, "Stop request");
			StopUdpThread();
			RaiseStateChanged(MediaTransportState.Stopped);
			return true;
		}

		/// <summary>
		/// The receive thread keeps buffering while paused. GenerateOneSync sends no pulses, and
		/// GetMediaSample returns invalid samples.
		/// </summary>
		public bool Pause () {
			using (var m = new DbgLock(_sync)) {
				if (State != MediaTransportState.Started)
					return false;
				State = MediaTransportState.Paused;
			}
			RaiseStateChanged(MediaTransportState.Paused);
			return true;
		}

		public event EventHandler<MediaTransportState> StateChanged;

		/// <summary>
		/// The delegate is copied to a local so a concurrent unsubscribe cannot null it between the
		/// check and the call.
		/// </summary>
		private void RaiseStateChanged (MediaTransportState m) {
			var tmp = StateChanged;
			if (tmp != null)
				tmp(this, m);
		}

		#endregion       

		#region Udp processing
		/// <summary>
		/// Blocks until a datagram arrives, the absolute tick deadline in _rtpMachineTimeout
		/// passes, or the source closes. A datagram that fails parsing or the format match becomes
		/// an Invalid event and counts as wrong. Base2 is set to the packet's tick, or to now, on
		/// every event, so SinceLastEvent deadlines run from this event. A Timeout clears the
		/// deadline, so the handler has to arm a new one.
		/// </summary>
		private void WaitRtpMachineEvent () {
			_inRtpDatagram = MediaSampleDatagram.InvalidDatagram;
			int msg_length;
			_rtpMachineEvent = _udpSource.WaitAndGetNextEvent(_rtpMachineTimeout, out msg_length, _incomingDatagramBytes);
			switch (_rtpMachineEvent) {
			case UdpSource.EventCode.DatagramIn:
				_counterTotalPackets++;
				// _streams[0] exists here because accepting a datagram requires an actual format,
				// and setting a format builds the stream.
				if (CheckCreateIncomingDatagram (_incomingDatagramBytes, msg_length) && _inRtpDatagram.ValidDatagram)
					MakeMediaSample(_streams[0], _actualAudioFormat, _incomingDatagramBytes);
				if (! _inRtpDatagram.Valid) {
					_rtpMachineEvent = UdpSource.EventCode.Invalid;
					_counterWrongPackets++;
				}
				break;
			}

			_rtpMachineTmoBase2 = (_inRtpDatagram.Valid) ? _inRtpDatagram.PacketTick : Stopwatch.GetTimestamp();
			if (_rtpMachineEvent == UdpSource.EventCode.Timeout)
				_rtpMachineTimeout = 0;
		}

		private void CancelTimeoutEvent () {
			_rtpMachineTimeout = 0;
		}

		/// <summary>
		/// Converts nunits of milliseconds or samples into stopwatch ticks and adds the chosen base
		/// tick. For example, 160 samples with a period of 1/8000 s is 20 ms; at 10,000,000 ticks
		/// per second that is 200,000 ticks, added to base1. Returns false with no deadline when
		/// nunits is not positive, when samples are asked for without a defined format, or when the
		/// conversion fails.
		/// </summary>
		private bool SetTimeoutEvent (TimeoutBase typ, TimeoutUnit units, long nunits) {
			_rtpMachineTimeout = 0;
			if (nunits > 0) {
				Fractional sc = new Fractional ();				// time scale
				if (units == TimeoutUnit.Millisecond) {
					sc = new Fractional(1, 1000);
				}
				else if (units == TimeoutUnit.Sample && _actualAudioFormat != null && ! AudioFormatHelper.IsUndefinedFormat(_actualAudioFormat)) {
					sc = _actualAudioFormat.SamplingPeriod;
				}

				if (sc.IsDefined) {
					if (sc.MapPositionToOtherRate(nunits, new Fractional (1, (uint)_watchTicksPerSecond), out _rtpMachineTimeout, Fractional.RoundType.Nearest)) {
						switch (typ) {
						case TimeoutBase.SinceLastEvent:
							_rtpMachineTimeout += _rtpMachineTmoBase2;
							break;
						case TimeoutBase.SinceLastPacket:
							_rtpMachineTimeout += _rtpMachineTmoBase1;
							break;
						case TimeoutBase.SinceCaptInit:
							_rtpMachineTimeout += _rtpMachineTmoBase0;
							break;
						}
						return true;
					}
					_rtpMachineTimeout = 0;
				}
			}
			return false;
		}

		/// <summary>
		/// Arms the restart deadline only while _rtpMachineAfterStart is set. Otherwise it arms
		/// nothing new and reports success. The deadline counts from Init time (base0), not from
		/// the reset.
		/// </summary>
		private bool SetAfterInitTimeout() {
			if (! _rtpMachineAfterStart)
				return true;
			return SetTimeoutEvent(TimeoutBase.SinceCaptInit, TimeoutUnit.Millisecond, _restartUndefTimeout);
		}

		/// <summary>
		/// Allows five packet lengths after the last good packet. For example, 160-sample packets
		/// give 800 samples.
		/// </summary>
		private bool SetRunSeqTimeout () {
			return SetTimeoutEvent (TimeoutBase.SinceLastPacket, TimeoutUnit.Sample, 5*_packetSampleSize);
		}

		/// <summary>
		/// For example, 1.75 × 160 gives 280 samples after the last good packet. The product is
		/// truncated by the uint cast.
		/// </summary>
		private bool SetPacketTimeoutLong () {
			return SetTimeoutEvent (TimeoutBase.SinceLastPacket, TimeoutUnit.Sample, (uint)(_packetTimeoutRel*_packetSampleSize));
		}

		/// <summary>
		/// Measured from the last event. After a timeout that is the moment it fired, so repeated
		/// timeouts come once per packet period.
		/// </summary>
		private bool SetPacketTimeoutShort () {
			return SetTimeoutEvent (TimeoutBase.SinceLastEvent, TimeoutUnit.Sample, _packetSampleSize);
		}

		/// <summary>
		/// Parses the datagram against the last accepted sequence number and timestamp, which are
		/// -1 before the first packet. Until the first packet passes, a missing format is inferred
		/// from the packet. A PCM packet's size is its data bytes divided by block align, so 320
		/// bytes / 2 gives 160 samples; compressed formats use their blocking size. A matching
		/// first packet locks sequence tracking and sets the cursor one below it, so it is
		/// delivered next. A rejected datagram leaves _inRtpDatagram invalid.
		/// </summary>
		private bool CheckCreateIncomingDatagram (byte[] incoming_datagram_bytes, int length) {
			if (incoming_datagram_bytes == null) {
				_inRtpDatagram = MediaSampleDatagram.InvalidDatagram;
				return false;
			}
			var dg = new MediaSampleDatagram (incoming_datagram_bytes, _SeqNumber, _TimeStamp, length);
			if (dg.NumHeaderBytes > 0) {
				if (! _firstPacketPassed) {
					if (_actualAudioFormat == null) {
						AudioFormat af = MediaSampleDatagram.MakeFormatFromPacket (incoming_datagram_bytes, length);
						if (af != null) {
							uint packet_block_size = 
								AudioFormatHelper.IsPcmFormat(af) ? dg.NumDataBytes / AudioFormatHelper.BlockAlign(af) : AudioFormatHelper.FormatBlockingSize(af);
							if (! SetActualAudioFormat (af, packet_block_size))
								ResetActualAudioFormat();
						}
					}
					if (
					    _actualAudioFormat != null &&
					    dg.CheckPacketMatchesFormat (incoming_datagram_bytes, length, _actualAudioFormat, _packetSampleSize)
					)
					{
						_SeqNumber = dg.SeqNumber;
						_TimeStamp = dg.TimeStamp;
						_firstPacketPassed = true;
						_rtpMachineTmoBase1 = dg.PacketTick;
						_lastOutPacketSeq = dg.SeqNumber - 1;
						_nextCaptureTimeStamp = dg.TimeStamp;
						_inRtpDatagram = dg;
						return true;
					}
					// A mismatch drops the current format, even one given to Init, so the
					// following packets infer a format again. The next machine reset restores the
					// Init format.
					if (_actualAudioFormat != null)
						ResetActualAudioFormat();
				}
				else if (dg.CheckPacketMatchesFormat(incoming_datagram_bytes, length, _actualAudioFormat, _packetSampleSize)) {
					_SeqNumber = dg.SeqNumber;
					_TimeStamp = dg.TimeStamp;
					_rtpMachineTmoBase1 = dg.PacketTick;
					_inRtpDatagram = dg;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Runs under _sync from Start; the thread runs at highest priority.
		/// </summary>
		private void StartUdpThread () {
            _udpSource = new UdpSource (_debugStream, _ipOwnEndpoint, _ipReserveEndpoint);
			_thread = new Thread (ThreadHandler) { Priority = ThreadPriority.Highest };
			_thread.Start ();
		}

		/// <summary>
		/// Closes the source, then polls State every 5 ms up to 1000 times, about 5 s, for the
		/// receive thread to set Stopped. _udpSource is set to null only if that happens.
		/// Exceptions are logged and not rethrown.
		/// </summary>
		private void StopUdpThread () {
			if (_udpSource != null) {
				try {
					_udpSource.Close();
					for (int i=0; i<1000; i++) {
						if (State == MediaTransportState.Stopped) {
							_udpSource = null;
							break;
						}
						Thread.Sleep(5);
					}
				} catch (Exception ex) {
                    _debugStream.WriteException(ex);
				}
			}
		}

		/// <summary>
		/// Each pass of the outer loop clears the queue and resets the machine. The inner loop then
		/// handles events until a handler returns false or a Fatal event arrives; both restart the
		/// outer loop, since wanted_stop is still false. A stop request, a missing source, a Closed
		/// event or an exception ends the thread. On the way out it marks Stopped and clears the
		/// stop request under _sync.
		/// </summary>
		private void ThreadHandler () {
			if (_debugUdpEventsOption.IsActive)
				_debugStream.WriteDebug(UdpStreamKey, "Started");
			bool wanted_stop;
			do {
				PacketQueueClear();
				ResetRtpMachineState();
				try {
					do {
						wanted_stop = _stopRequest || _udpSource == null;
						if (wanted_stop)
							break;
						WaitRtpMachineEvent();
						if (_rtpMachineEvent == UdpSource.EventCode.Fatal)
							break;
						if (_rtpMachineEvent == UdpSource.EventCode.Closed) {
							wanted_stop = true;
							break;
						}
					} while (HandleRtpMachineEvent ());
				} catch (Exception e) {
                    _debugStream.WriteException(e);
                    wanted_stop = true;
				}
			} while (!wanted_stop);

			// The unused state makes RtpStreamState Closed, which raises a stream-state change if
			// one is due.
			SetRtpMachineState(RtpMachineState.stateUnused);
			if (_udpSource != null)
				_udpSource.CheckCompleteClose();

			using (var lck = new DbgLock(_sync)) {
				State = MediaTransportState.Stopped;
				_stopRequest = false;
			}
			if (_debugUdpEventsOption.IsActive)
				_debugStream.WriteDebug(UdpStreamKey, "Stopped: {0}/{1}/{2}",
				         _counterTotalPackets, _counterWrongPackets, _counterLatePackets);
		}

		/// <summary>
		/// The bracketed number is milliseconds since Init: (base2 - base0) × 1000 / ticks per
		/// second.
		/// </summary>
		private void doTraceEvent() {
			if (! _debugUdpDataOption.IsActive)
				return;
			string str;
			switch (_rtpMachineEvent) {
			default:
				str = "";
				break;
			case UdpSource.EventCode.DatagramIn:
				str = string.Format ("Seq={0} Stamp={1}", _inRtpDatagram.SeqNumber, _inRtpDatagram.TimeStamp);
				break;
			case UdpSource.EventCode.Timeout:
				str = string.Format ("MissingCounter={0}", _rtpPacketMissingCounter);
				break;
			}
			_debugStream.WriteDebug(UdpStreamKey, "[{0:D5}] Incoming: State={1} Event={2} " + str,
			         (_rtpMachineTmoBase2-_rtpMachineTmoBase0)*1000 / _watchTicksPerSecond, _rtpMachineState.ToString(), _rtpMachineEvent.ToString());
		}

		/// <summary>
		/// The unused state falls to default and returns false, which ends the inner loop and
		/// restarts the machine.
		/// </summary>
		private bool HandleRtpMachineEvent () {
			doTraceEvent();
			switch (_rtpMachineState) {
			case RtpMachineState.stateWaitFirst:
				return RtpMachine_StateWaitFirst_HandleEvent();
			case RtpMachineState.stateRunSequence:
				return RtpMachine_StateRunout_HandleEvent();
			case RtpMachineState.stateStreaming:
				return RtpMachine_StateStreaming_HandleEvent();
			case RtpMachineState.stateCheckSync:
				return RtpMachine_stateCheckSync_HandleEvent();
			case RtpMachineState.stateError:
				return RtpMachine_StateError_HandleEvent();
			default:
				return false;
			}
		}

		/// <summary>
		/// The first valid packet is queued and starts sequence collection. A Timeout here means
		/// the restart deadline passed: clearing the after-start flag makes the stream report
		/// Absent, and the reset that follows arms no new deadline. Invalid packets are ignored.
		/// </summary>
		private bool RtpMachine_StateWaitFirst_HandleEvent() {
			switch (_rtpMachineEvent) {
			case UdpSource.EventCode.DatagramIn:
				EnqueueIncomingPacket ();
				SetRtpMachineState (RtpMachineState.stateRunSequence);
				SetRunSeqTimeout ();
				break;
			case UdpSource.EventCode.Timeout:
				_rtpMachineAfterStart = false;
				ResetRtpMachineState ();
				break;
			case UdpSource.EventCode.Invalid:
				break;
			default:
				return false;
			}
			return true;
		}

		/// <summary>
		/// Collects packets until the newest queued sequence number is at least _avgQueuePackets
		/// ahead of the cursor. For example, with the cursor at 41, an average of 3 and packets 42,
		/// 43 and 44 queued, the difference is 3. The machine then switches to streaming with the
		/// long timeout and sends one sync pulse. A Timeout or Invalid event resets the whole
		/// machine.
		/// </summary>
		private bool RtpMachine_StateRunout_HandleEvent () {
			switch (_rtpMachineEvent) {
			case UdpSource.EventCode.DatagramIn:
				CheckSyncDeviationAndResetCache ();
				EnqueueIncomingPacket ();
				if (CachedSequenceDiff () < _avgQueuePackets)
					SetRunSeqTimeout ();
				else {
					SetPacketTimeoutLong ();
					_rtpMachineAfterStart = false;
					SetRtpMachineState (RtpMachineState.stateStreaming);
					GenerateOneSync ();
				}
				break;
			case UdpSource.EventCode.Timeout:
			case UdpSource.EventCode.Invalid:
				ResetRtpMachineState ();
				break;
			default:
				return false;
			}
			return true;
		}

		/// <summary>
		/// On a datagram, the estimator is fed and the packet queued; a sequence jump past the
		/// queue size falls back to run-sequence. A Timeout means no packet came within the long
		/// timeout. One pulse is then sent to keep targets going, and the machine moves to
		/// check-sync with a per-packet deadline and a miss count of 1. Invalid moves to the error
		/// state, keeping the deadline already armed.
		/// </summary>
		private bool RtpMachine_StateStreaming_HandleEvent () {
			switch (_rtpMachineEvent) {
			case UdpSource.EventCode.DatagramIn:
				AdvanceFrequencyEstimator();
				if (! HandleCorrectIncomingDatagram ()) {
					SetRtpMachineState (RtpMachineState.stateRunSequence);
					ResetFrequencyEstimator();
				}
				break;
			case UdpSource.EventCode.Timeout:
				GenerateOneSync ();
				SetRtpMachineState (RtpMachineState.stateCheckSync);
				SetPacketTimeoutShort ();
				_rtpPacketMissingCounter = 1;
				ResetFrequencyEstimator();
				break;
			case UdpSource.EventCode.Invalid:
				SetRtpMachineState (RtpMachineState.stateError);
				ResetFrequencyEstimator();
				break;
			default:
				return false;
			}
			return true;
		}

		/// <summary>
		/// A good packet returns to streaming, and a sequence jump to run-sequence. Each Timeout
		/// sends a pulse, and the machine resets after _streamLostPackets misses in a row.
		/// </summary>
		private bool RtpMachine_stateCheckSync_HandleEvent () {
			switch (_rtpMachineEvent) {
			case UdpSource.EventCode.DatagramIn:
				if (HandleCorrectIncomingDatagram ())
					SetRtpMachineState (RtpMachineState.stateStreaming);
				else
					SetRtpMachineState (RtpMachineState.stateRunSequence);
				break;
			case UdpSource.EventCode.Timeout:
				if (! HandleDatagramTimeout ())
					ResetRtpMachineState ();
				break;
			case UdpSource.EventCode.Invalid:
				SetRtpMachineState (RtpMachineState.stateError);
				break;
			default:
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same as check-sync, except that a second Invalid event resets the machine.
		/// </summary>
		private bool RtpMachine_StateError_HandleEvent () {
			switch (_rtpMachineEvent) {
			case UdpSource.EventCode.DatagramIn:
				if (HandleCorrectIncomingDatagram ())
					SetRtpMachineState (RtpMachineState.stateStreaming);
				else
					SetRtpMachineState (RtpMachineState.stateRunSequence);
				break;
			case UdpSource.EventCode.Timeout:
				if (! HandleDatagramTimeout ())
					ResetRtpMachineState ();
				break;
			case UdpSource.EventCode.Invalid:
				ResetRtpMachineState ();
				break;
			default:
				return false;
			}
			return true;
		}

		/// <summary>
		/// Restores the Init format, or clears the format when none was given. It unlocks sequence
		/// tracking so the next packet sets it again, sets the base ticks to now, enters
		/// wait-first, and arms the restart deadline while after-start is set.
		/// </summary>
		private void ResetRtpMachineState () {
			if (_debugUdpEventsOption.IsActive)
				_debugStream.WriteDebug(UdpStreamKey, string.Format("Reset at state '{0}': {{0}}/{{1}}/{{2}}", _rtpMachineState),
				         _counterTotalPackets, _counterWrongPackets, _counterLatePackets);
			if (_initialAudioFormat == null) {
				ResetActualAudioFormat();
			}
			else {
				SetActualAudioFormat(_initialAudioFormat, _initialPacketSampleSize);
			}
			_firstPacketPassed = false;
			_SeqNumber = _TimeStamp = -1;
			_rtpMachineTmoBase1 = _rtpMachineTmoBase2 = Stopwatch.GetTimestamp();
			_rtpPacketMissingCounter = 0;
			ResetFrequencyEstimator();
			SetRtpMachineState (RtpMachineState.stateWaitFirst);
			SetAfterInitTimeout ();
		}

		private enum RtpMachineState {
			stateUnused = 0,
			stateWaitFirst,
			stateRunSequence,
			stateStreaming,
			stateCheckSync,
			stateError
		};

		/// <summary>
		/// Returns whether the machine state changed. The public stream state is recomputed on
		/// every call, and RtpStreamStateChanged fires on the receive thread whenever it differs
		/// from the last reported value. That can happen with no machine change, for example when
		/// the after-start flag has just been cleared.
		/// </summary>
		private bool SetRtpMachineState (RtpMachineState new_state) {
			bool ret = (_rtpMachineState != new_state);
			if (ret) {
				if (_debugUdpEventsOption.IsActive)
					_debugStream.WriteDebug(UdpStreamKey,"Machine State Change: {0} ==> {1}", _rtpMachineState, new_state);
				_rtpMachineState = new_state;
			}
			var new_stream_state = RtpStreamState;
			if (_rtpStreamState != new_stream_state) {
				if (_debugUdpEventsOption.IsActive)
					_debugStream.WriteDebug(UdpStreamKey,"Stream State Change: {0} ==> {1}", _rtpStreamState, new_stream_state);
				_rtpStreamState = new_stream_state;
				var tmp = RtpStreamStateChanged;
				if (tmp != null)
					tmp(this, new_stream_state);
			}
			return ret;
		}

		/// <summary>
		/// Newest queued sequence number minus the cursor, or 0 for an empty queue. For example, 44
		/// - 41 gives 3.
		/// </summary>
		private long CachedSequenceDiff () {
			long dif = 0;
			using (var lck = new DbgLock(_packetQueue)) {
				int i = _packetQueue.Count;
				if (i > 0) {
					dif = _packetQueue [i - 1].SeqNumber - _lastOutPacketSeq;
				}
			}
			return dif;
		}

		/// <summary>
		/// A packet more than _maxQueuePackets ahead of the cursor cannot fit in the queue, so
		/// everything queued is dropped. For example, with cursor 41 and maximum 5, a sequence
		/// number of 47 or more clears the queue. The cursor itself is not moved.
		/// </summary>
		private bool CheckSyncDeviationAndResetCache () {
			if (_inRtpDatagram.SeqNumber > _lastOutPacketSeq + _maxQueuePackets) {
				PacketQueueClear();
				return true;
			}
			return false;
		}
		#endregion

		#region Common UDP utilities
		/// <summary>
		/// Dispose sets _packetQueue to null, hence the check both before and inside the lock. Only
		/// valid datagrams are disposed.
		/// </summary>
		private void PacketQueueClear () {
			if (_packetQueue == null)
				return;
			using (var lck = new DbgLock(_packetQueue)) {
                if (_packetQueue == null)
                    return;
                foreach (MediaSampleDatagram md in _packetQueue) {
					if (md.Valid)
						md.Dispose();
				}
				_packetQueue.Clear();
			}
		}

		/// <summary>
		/// Returns a copy so callers iterate without holding the lock, and an empty list once
		/// Dispose has run.
		/// </summary>
		public IEnumerable<IMediaSyncTarget> SyncTargets {
			get {
				using (var lck = new DbgLock(_targetsList)) {
					if (_targetsList == null)
						return new List<IMediaSyncTarget>(0);
					return _targetsList.ToArray();
				}
			}
		}

		/// <summary>
		/// The pause flag is read under _sync and the lock released before CapturePosition takes it
		/// again.
		/// </summary>
		private void GenerateOneSync () {
			bool paused = false;
			using (var lck = new DbgLock(_sync)) {
				paused = (State == MediaTransportState.Paused);
			}
			if (! paused)
				OnSync(CapturePosition);
		}

		/// <summary>
		/// Inserts the current datagram in sequence order; a packet at or below the output cursor
		/// is counted late and disposed. Ownership of an accepted datagram
		/// passes to the queue. Returns whether the queue has reached the average depth.
		/// </summary>
		private bool EnqueueIncomingPacket () {
			bool ret = false;
			using (var lck = new DbgLock(_packetQueue)) {
				if (_inRtpDatagram.Valid) {
					long in_seqnum = _inRtpDatagram.SeqNumber;
					if (_lastOutPacketSeq < in_seqnum) {
						int idx = _packetQueue.Count;
						// Walks back from the end to just after the last queued packet whose
						// number is at or below the new one. For example, with 42, 43 and 45
						// queued, 44 is inserted before 45.
						if (idx > 0 && in_seqnum < _packetQueue[idx-1].SeqNumber) {
							while (--idx > 0) {
								long last_seqnum = in_seqnum;
								MediaSampleDatagram cur_dgram = _packetQueue[idx-1];
								if (last_seqnum >= cur_dgram.SeqNumber)
									break;
							}
						}
						// The packet just before the insertion point having the same number means
						// a duplicate, which is disposed instead of inserted.
						long last_out_seqnum = (idx != 0) ? _packetQueue[idx - 1].SeqNumber : _lastOutPacketSeq;
						if (last_out_seqnum != in_seqnum) {
							_packetQueue.Insert(idx, _inRtpDatagram);
						}
						else {
						    _inRtpDatagram.Dispose();
						}
                        _inRtpDatagram = MediaSampleDatagram.InvalidDatagram;
						// Because the test is >=, inserting the maximum-th packet drops the
						// oldest, so after any insert the queue holds at most max - 1. With max 5,
						// the fifth insert trims it back to 4.
						if (_packetQueue.Count >= _maxQueuePackets) {
							_packetQueue[0].Dispose();
							_packetQueue.RemoveAt(0);
						}
					}
					else {
						_counterLatePackets++;
						_inRtpDatagram.Dispose();
						_inRtpDatagram = MediaSampleDatagram.InvalidDatagram;
					}
				}
				ret = _packetQueue.Count >= _avgQueuePackets;
			}
			return ret;
		}

		/// <summary>
		/// Runs the jump check first, since it may clear the queue, then enqueues and clears the
		/// miss count. With no jump, one pulse is sent when the buffer is at least the average
		/// depth ahead, and a second when it is at least one more. With an average of 3, a lead of
		/// 2 gives none, 3 gives one, and 4 or more gives two. Returns false on a jump.
		/// </summary>
		private bool HandleCorrectIncomingDatagram() {
			bool sqdeviation = CheckSyncDeviationAndResetCache();
			EnqueueIncomingPacket ();
			_rtpPacketMissingCounter = 0;
			if (! sqdeviation) {
				long cached_diff = CachedSequenceDiff();
				if (cached_diff >= _avgQueuePackets) {
					GenerateOneSync ();
					if (cached_diff >= _avgQueuePackets + 1)
						GenerateOneSync ();
				}
				SetPacketTimeoutLong ();
			}
			return !sqdeviation;
		}

		/// <summary>
		/// Each missed packet period sends one pulse, so targets keep pulling, and GetMediaSample
		/// fills the gap with silence. When the miss count reaches _streamLostPackets, the queue is
		/// cleared and false tells the caller to reset.
		/// </summary>
		private bool HandleDatagramTimeout () {
			GenerateOneSync ();
			_rtpPacketMissingCounter++;
			if (_rtpPacketMissingCounter >= _streamLostPackets) {
				PacketQueueClear ();
				_rtpPacketMissingCounter = 0;
				return false;
			}
			else
				SetPacketTimeoutShort ();
			return true;
		}

		/// <summary>
		/// One ring entry: a packet's arrival tick and its sample count.
		/// </summary>
		private struct PacketHistoryItem {
			public long _packetTimeStamp;
			public uint _packetSampleSize;
		}

		private void ResetFrequencyEstimator() {
			_sampleFrequencyEstimation = 0;
			_numPacketsCollected = 0;
			_numSamplesCollected = 0;
			_nextPacketCollectIndex = 0;
		}

		/// <summary>
		/// The first window-length packets only fill the ring. After that, the rate is the samples
		/// held in the window times ticks per second, divided by the ticks since the oldest entry
		/// arrived; then the oldest entry is replaced. For example, 500 packets of 160 samples is
		/// 80,000 samples; over 10 s of ticks that gives 8000. A zero tick span leaves the previous
		/// estimate.
		/// </summary>
		private void AdvanceFrequencyEstimator() {
			if (! _inRtpDatagram.Valid)
				return;
			long current_stamp = _inRtpDatagram.PacketTick;
			uint current_size = _inRtpDatagram.NumSamples;
			uint estimator_len = (uint)_packetHistory.Length;
			if (_numPacketsCollected < estimator_len) {
				_packetHistory[_numPacketsCollected]._packetSampleSize = current_size;
				_packetHistory[_numPacketsCollected]._packetTimeStamp = current_stamp;
				_numPacketsCollected++;
				_numSamplesCollected += current_size;
			}
			else {
				long lapse_delta_stamp = current_stamp - _packetHistory[_nextPacketCollectIndex]._packetTimeStamp;
				if (lapse_delta_stamp != 0)
					_sampleFrequencyEstimation = (uint)(_numSamplesCollected * _watchTicksPerSecond / lapse_delta_stamp);
				_numSamplesCollected -= _packetHistory[_nextPacketCollectIndex]._packetSampleSize;
				_packetHistory[_nextPacketCollectIndex]._packetTimeStamp = current_stamp;
				_packetHistory[_nextPacketCollectIndex]._packetSampleSize = current_size;
				_numSamplesCollected += current_size;
				_nextPacketCollectIndex++;
				if (_nextPacketCollectIndex >= estimator_len)
					_nextPacketCollectIndex = 0;
			}
		}
		#endregion

		#region Synchronization
		/// <summary>
		/// Throws on null. Ignores a target already in the list, and does nothing once Dispose has
		/// cleared the list.
		/// </summary>
		public void AddSyncTarget(IMediaSyncTarget target) {
			if (target == null)
				throw new ArgumentNullException();
			using (var lck = new DbgLock(_targetsList)) {
				if (_targetsList == null)
					return;
				if (_targetsList.Contains(target))
					return;
				_targetsList.Add(target);
			}
		}

		public void DelSyncTarget(IMediaSyncTarget target) {
			if (target == null)
				throw new ArgumentNullException();
			using (var lck = new DbgLock(_targetsList)) {
				if (_targetsList == null)
					return;
				_targetsList.Remove (target);
			}
		}

		/// <summary>
		/// Calls every target while holding the targets lock, on the calling thread, which for
		/// state-machine pulses is the receive thread. The time spent goes into the SYNC_GEN
		/// histogram.
		/// </summary>
		private void OnSync(MediaTime time) {
			if (_debugUdpDataOption.IsActive)
				_debugStream.WriteDebug (UdpStreamKey, "Sync Source Pulse: MediaTime sample={0}", time.SamplePosition);
			_statGenSync.BeginTime (Stopwatch.GetTimestamp());
			using (var lck = new DbgLock(_targetsList)) {
				foreach (IMediaSyncTarget target in _targetsList) {
					target.OnSync (this, time);
				}
			}
			_statGenSync.EndTime (Stopwatch.GetTimestamp());
		}
		#endregion

		#region IFactoryType
		public string Name { get; private set; }
		#endregion

		#region IDisposable        
		/// <summary>
		/// The result is cached. TrimEnd drops the trailing dot left by an empty Name, so
		/// "MediaCaptureUdp." becomes "MediaCaptureUdp".
		/// </summary>
		public override string ToString () {
            if (string.IsNullOrEmpty(_toStringVal))
                return _toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');
            return _toStringVal;
        }

		public void Dispose () {
			Dispose(true);
		}

		/// <summary>
		/// Runs once. When Stop actually stops a running capture, the state is then set to
		/// Completed and Completed is raised. After that it clears the targets, disposes queued and
		/// pending datagrams and the buffer cache, and nulls the queue so later queue operations do
		/// nothing.
		/// </summary>
		private void Dispose (bool disposing) {
			if (_isDisposed) 
				return;
			_isDisposed = true;

			_statUdpRecv.Print();
			_statGenSync.Print();

			if (_debugUdpEventsOption.IsActive)
				_debugStream.WriteDebug (UdpStreamKey, "Dispose");
			if (Stop()) {
				using (var lck = new DbgLock(_sync)) {
					State = MediaTransportState.Completed;
				}
				RaiseStateChanged(MediaTransportState.Completed);
			}
			if (_targetsList != null) {
				using (var lck = new DbgLock(_targetsList)) {
					_targetsList.Clear();
					_targetsList = null;
				}
			}
			PacketQueueClear();
			_packetQueue = null;
			if (_inRtpDatagram.Valid)
				_inRtpDatagram.Dispose();
			if (_mediaBufferCache != null) {
				_mediaBufferCache.Dispose ();
				_mediaBufferCache = null;
			}

            this.CurrentCounter.OnDispose();
        }
        #endregion

        #region Private Fields      
        const string DebugLogStreamId = "RtpMediaCapture";
		/// <summary>
		/// Despite the name, this counts packets: it is the length of the frequency-estimator ring.
		/// </summary>
		const uint _estimatorWindowSamples = 500;

		private static object _syncObject = new object();
        private static volatile InstanceCounter _innerCounter = null;
        private IMediaSystem _mediaSystem;
		private IMediaBufferCache _mediaBufferCache;
		private IDebugLogStream _debugStream;
		private DebugLogOption _debugUdpDataOption;
		private DebugLogOption _debugUdpEventsOption;

		private volatile IPEndPoint _ipOwnEndpoint, _ipReserveEndpoint;
		private volatile UdpSource _udpSource;
		/// <summary>
		/// The maximum also sets the sequence-jump limit in CheckSyncDeviationAndResetCache.
		/// </summary>
		private int _maxQueuePackets, _avgQueuePackets;
		private List<MediaSampleDatagram> _packetQueue;
		private bool _firstPacketPassed;

		private AudioCapabilities _capabilities;
		private List<IMediaSyncTarget> _targetsList;

		private AudioFormat _initialAudioFormat;
		private uint _initialPacketSampleSize;

		private AudioFormat _actualAudioFormat;
		private uint _packetSampleSize;
		private IMediaStream[] _streams;

		private string UdpStreamKey;
		/// <summary>
		/// Timestamp, in sampling-period units, expected for the next delivered sample.
		/// </summary>
		private long _nextCaptureTimeStamp;

		private volatile MediaTransportState _transportState;
		private volatile bool _stopRequest;

		private volatile Thread _thread;
		private volatile object _sync;

		// private members that define RTP machine behavior:
		private double _packetTimeoutRel;
		private uint _streamLostPackets;
		private uint _restartUndefTimeout;

		// private members for current state of RTP machine:
		private RtpMachineState _rtpMachineState;
		private RtpStreamStateType _rtpStreamState;
		/// <summary>
		/// Consecutive timeouts since the last good packet while in check-sync or error.
		/// </summary>
		private uint _rtpPacketMissingCounter;
		private bool _rtpMachineAfterStart;
		private long _rtpMachineTimeout;		// watch-ticks (for current Timeout event)
		private long _rtpMachineTmoBase0;		// after initialization
		private long _rtpMachineTmoBase1;		// after last correct packet
		private long _rtpMachineTmoBase2;		// after last wrong event
		private UdpSource.EventCode _rtpMachineEvent;

		// private members for current RTP state:
		private MediaSampleDatagram _inRtpDatagram = MediaSampleDatagram.InvalidDatagram;
		/// <summary>
		/// Sequence number and timestamp of the last accepted packet, given to the datagram parser
		/// as expectations; -1 before the first packet.
		/// </summary>
		private long _SeqNumber;
		private long _TimeStamp;
		/// <summary>
		/// Output cursor: the last packet slot handed out by GetMediaSample. The queue only accepts
		/// higher sequence numbers.
		/// </summary>
		private long _lastOutPacketSeq;

		private long _counterTotalPackets, _counterWrongPackets, _counterLatePackets;

		/// <summary>
		/// One receive buffer is reused for every datagram, which is why MakeMediaSample copies the
		/// payload out of it.
		/// </summary>
		private readonly byte[] _incomingDatagramBytes = new byte[652];		// DNUMERIC_MAX_INPUT_DATAGRAM_SIZE

		private long _watchTicksPerSecond;

		private uint _sampleFrequencyEstimation;
		private PacketHistoryItem[] _packetHistory;
		private uint _numPacketsCollected;
		private uint _numSamplesCollected;
		private uint _nextPacketCollectIndex;

		private Core.Histogram _statUdpRecv;
		private Core.Histogram _statGenSync;

		/// <summary>
		/// Chooses which base tick SetTimeoutEvent adds the converted duration to.
		/// </summary>
		private enum TimeoutBase {
			SinceCaptInit = 0,
			SinceLastPacket,
			SinceLastEvent
		}

		private enum TimeoutUnit {
			Millisecond = 0,
			Sample
		}
		private bool _isDisposed;
        private string _toStringVal;
        #endregion
    }
}
