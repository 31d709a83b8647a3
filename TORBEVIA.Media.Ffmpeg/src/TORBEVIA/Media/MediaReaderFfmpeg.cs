using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Media
{
//=====————————————————————————————————————————————————————————————————————————
public partial class FfmpegMediaCodecSpecificData
{
	public unsafe byte* extradata;
	public uint extradata_size;

	public unsafe FfmpegMediaCodecSpecificData()
	{
		extradata = null;
		extradata_size = 0;
	}
}
//=====————————————————————————————————————————————————————————————————————————
public unsafe partial class AudioResamplerFFMPEG : IAudioResampler, IDisposable
{
	///<summary>Initialize stream resampler</summary>
	public AudioResamplerFFMPEG(TORBEVIA.Core.IDebugLog dbgLog, IMediaSystem mediaSys)
	{
		_DebugLog		= dbgLog;
		_MediaSys		= mediaSys;
		_mediaBufferCache = mediaSys.CreateMediaBufferCache("AudioResamplerFFMPEG");
		_OutSampleRate	= 0;
		_FfmpegResamplerContext = null;
		_Bypass			= false;
		doCleanupStateVariables();
		doCleanupSetupVariables();
	}

///<summary>Finalizer - calls Dispose(false)</summary>
	~AudioResamplerFFMPEG()
	{
		Dispose(false);
	}

/**
<summary>Free resources</summary>
**/
	void Cleanup()
	{
		doCloseFfmpegResamplerContext();
		doCleanupStateVariables();
		doCleanupSetupVariables();
		_Bypass			= false;
	}

//=== Interface IAudioResampler

///<summary>Get the current target output format</summary>
///<remarks>This method may return null if the resampler is not yet initialized.</remarks>
	public virtual IMediaFormat TargetFormat
	{
		get
		{
			return _OutFormat;
		}
	}

///<summary>Initialize resampler</summary>
///<param name="in_stream">input stream</param>
///<param name="out_stream_format">output format, or null (will use current target)</param>
///<returns>resampled output stream</returns>
///<remarks>
///The output format must be PCM encoded. If the output sample rate was
///set explicitly with SampleRate, the sample rate of out_stream_format
///must match it. The input stream must be PCM encoded.
///</remarks>
	public virtual IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format)
	{
		IAudioFormat fmt_out = out_stream_format as IAudioFormat;
		// Without an explicit SampleRate, the format passed in is required and sets the rate; with
		// one, a format passed in must have the same rate.
		if (_OutSampleRate < 1)
		{
			if (fmt_out == null)
				throw new Exception("FFMPEG audio resampler: Output sample frequency must be set before calling Init()");
			doSetTargetFormat(fmt_out);
		}
		else if (fmt_out != null)
		{
			if (_OutSampleRate != (int)AudioFormatHelper.SampleFrequency(fmt_out))
				throw new Exception("FFMPEG audio resampler: Output sample frequency mismatch to format in Init()");
			doSetTargetFormat(fmt_out);
		}
		IAudioFormat fmt_in = in_stream.Format as IAudioFormat;
		if (!AudioFormatHelper.IsPcmFormat(fmt_in))
			throw new Exception("FFMPEG audio resampler: You cannot use this for non-PCM coded audio");
		// Any earlier native context is freed before the input settings change, so a new Init does
		// not leak the old context.
		doCloseFfmpegResamplerContext();
		uint iFreq			= AudioFormatHelper.SampleFrequency(fmt_in);
		_InSampleRate		= (int)iFreq;
		_InStream			= in_stream;
		_InFormat			= fmt_in;
		_StreamId			= in_stream.StreamId;
		// Without a target format (or with one whose rate no longer matches), the output copies
		// the input channels, encoding and bit depth, and only the sample rate changes.
		if (_OutFormat == null || (int)AudioFormatHelper.SampleFrequency(_OutFormat) != _OutSampleRate)
		{
			Fractional oRate = new Fractional(1u, (uint)_OutSampleRate);
			_OutFormat	= new AudioFormat(oRate, fmt_in.Channels, fmt_in.Encoding,
						fmt_in.BitsPerSample, 0);
		}
		// When the input and output rates, channels and sample formats are equal, no native
		// context is created; Delay then reports zero and no native context is used.
		_Bypass				= (int)iFreq == _OutSampleRate
							&& _OutFormat.Channels == fmt_in.Channels
							&& _OutFormat.BitsPerSample == fmt_in.BitsPerSample
							&& AudioFormatHelper.IsPcmFloatFormat(_OutFormat) == AudioFormatHelper.IsPcmFloatFormat(fmt_in);
		_OutStream			= new MediaStream(_StreamId, _OutFormat);
		// Position counters and the flush flag are cleared before the new context is created, so a
		// re-Init starts from sample zero.
		doCleanupStateVariables();
		doCreateFfmpegResamplerContext();
		return _OutStream;
	}

///<summary>Reset the resampler's state</summary>
	public virtual void Reset()
	{
		doCloseFfmpegResamplerContext();
		doCleanupStateVariables();
		doCreateFfmpegResamplerContext();
	}

///<summary>Flush all (residual) input and output data</summary>
	public virtual void Flush()
	{
		_Flush			= true;
	}

///<summary>Get the current delay (latency) in the resampler</summary>
///<returns>resampling delay</returns>
	public virtual MediaTime Delay
	{
		get
		{
			int iSampleRate	= _OutSampleRate;
			// Delay is only valid after a rate is set and, unless in bypass, after a context
			// exists.
			if (iSampleRate < 1 || !_Bypass && _FfmpegResamplerContext == null)
				throw new Exception("FFMPEG audio resampler: invalid sequence - set output sample rate and invoke Init() first");
			// swr_get_delay is asked in output-rate units so the result can be put directly into a
			// MediaTime with period 1/_OutSampleRate.
			long iDelay		= _FfmpegResamplerContext != null ? global::FfmpegNative.swr_get_delay(_FfmpegResamplerContext, (long)iSampleRate) : 0;
			MediaTime dlt	= new MediaTime(iDelay, 1u, (uint)_OutSampleRate);
			return dlt;
		}
	}

///<summary>Substantiate a MediaTime value described in the input sample rate in the output sample rate</summary>
///<param name="in_duration">the duration in the input sample rate</param>
///<returns> the value of argument in the output sample rate</returns>
	public virtual MediaTime GetDuration(MediaTime in_duration)
	{
		int iRate		= _OutSampleRate;
		if (iRate < 1)
			throw new Exception("FFMPEG audio resampler: attempting to set invalid sample rate");
		MediaTime dur;
		Fractional dstRate	= new Fractional(1u, (uint)iRate);
		// An input already at the output period is returned as it is; otherwise it is converted
		// into the output period by SetLE.
		if (in_duration.SamplingPeriod == dstRate)
			dur				= in_duration;
		else
		{
			dur				= new MediaTime(0, 1u, (uint)_OutSampleRate);
			dur.SetLE(in_duration);
		}
		return dur;
	}

///<summary>Set the output sample frequency</summary>
///<remarks>This property must be set before the method Init()
///is invoked, unless a target format is passed to Init().
///If both are supplied, their sample rates must match.
///</remarks>
	public virtual int SampleRate
	{
		get
		{
			return _OutSampleRate;
		}
		set
		{
			if (value < 1)
				throw new Exception("FFMPEG audio resampler: attempting to set invalid sample rate");
			_OutSampleRate	= value;
		}
	}

//=== Auxiliaries

///<summary>Set the output format</summary>
	private void doSetTargetFormat(IAudioFormat format)
	{
		if (format == null)
			throw new Exception("FFMPEG audio resampler: Invalid target format for PCM encoding");
		if (!AudioFormatHelper.IsPcmFormat(format))
			throw new Exception("FFMPEG audio resampler: Output format must have PCM encoding");
		_OutFormat			= format;
		_OutSampleRate		= (int)AudioFormatHelper.SampleFrequency(format);
	}

///<summary>Create the FFMPEG resampler context</summary>
	private void doCreateFfmpegResamplerContext()
	{
		if (!_Bypass)
		{
			global::SwrContext* ctx;
			global::AVSampleFormat av_in_format;
			global::AVSampleFormat av_out_format;
			ulong in_ch_layout;
			ulong out_ch_layout;

			uint iChannels	= _InFormat.Channels;
			uint oChannels	= _OutFormat.Channels;
			in_ch_layout	= global::FfmpegNative.DefaultChannelLayout(iChannels);
			out_ch_layout  	= global::FfmpegNative.DefaultChannelLayout(oChannels);
			av_in_format	= global::FfmpegNative.PcmSampleFormat(_InFormat.BitsPerSample, AudioFormatHelper.IsPcmFloatFormat(_InFormat));
			av_out_format	= global::FfmpegNative.PcmSampleFormat(_OutFormat.BitsPerSample, AudioFormatHelper.IsPcmFloatFormat(_OutFormat));

			ctx				= global::FfmpegNative.swr_alloc_set_opts(null, (long)out_ch_layout, av_out_format, _OutSampleRate,
                            (long)in_ch_layout, av_in_format, _InSampleRate, 0, null);
			// The context is stored before the checks, so a context that fails swr_init is still
			// freed by the next close or by Cleanup.
			_FfmpegResamplerContext = ctx;
			if (ctx == null || global::FfmpegNative.swr_init(ctx) != 0 || global::FfmpegNative.swr_is_initialized(_FfmpegResamplerContext) == 0)
				throw new Exception("FFMPEG audio resampler: Context creation failure");
		}
	}

///<summary>Reset all variables related to resampler setup</summary>
	private void doCleanupSetupVariables()
	{
		_StreamId			= null;
		_InSampleRate 		= 0;
		_InStream			= null;
		_InFormat			= null;
		_OutFormat			= null;
		_OutStream			= null;
	}

///<summary>Reset all variables related to resampler state</summary>
	private void doCleanupStateVariables()
	{
		_InSamplePos		= 0;
		_OutSamplePos		= 0;
		_Flush				=false;
	}

///<summary>Release the resampler context, the buffer cache and all settings</summary>
	private void doReleaseResources()
	{
		// Cleanup also frees the native context; _OutSampleRate is cleared only here, so a plain
		// Cleanup keeps the rate that was set.
		Cleanup();
		_OutSampleRate		= 0;
		_DebugLog			= null;
		if (_mediaBufferCache!=null) { ((IDisposable)_mediaBufferCache).Dispose(); _mediaBufferCache=null; }
	}

///<summary>Dispose method for disposable sender (outside finalization context, so can dispose of stored scalars)</summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches release the same resources, so the finalizer path also frees the native
		// context and the buffer cache.
		if (disposing)
		{
		// dispose of anything that (may) consume resources (e.g. unmanaged side).
			doReleaseResources();
		}
		else
		{
			doReleaseResources();
		}
	}

///<summary>Dispose of active resources</summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

//=== variables

// transient managed variables (not saved during Dispose)
	private TORBEVIA.Core.IDebugLog	_DebugLog;
	private IMediaSystem _MediaSys;
	private IMediaBufferCache _mediaBufferCache;

// setup parameters
	private int					_OutSampleRate;
	private string				_StreamId;
	private int					_InSampleRate;

// state control variables
	private long				_InSamplePos;
	private long				_OutSamplePos;
	
// transient native variables
	private IMediaStream		_InStream;
	private IAudioFormat		_InFormat;
	
	private IMediaStream		_OutStream;
	private IAudioFormat		_OutFormat;
	
// primary native variables
	private global::SwrContext*	_FfmpegResamplerContext;

// variable state
	private bool				_Flush;
	private bool				_Bypass;
}
//=====————————————————————————————————————————————————————————————————————————
public class AudioResamplerInfo : BaseInfo, IAudioResamplerInfo
{
	public AudioResamplerInfo(string id, string name, string desc)
		: base(id, name, desc) {}
}
//=====————————————————————————————————————————————————————————————————————————
[Export(typeof(IAudioResamplerFactory)), PartCreationPolicy(CreationPolicy.Shared)]
public class AudioResamplerFactory : IAudioResamplerFactory, IDisposable
{
	///<summary>CTOR - just save the params and init local data</summary>
	///<param name="dbgLog">debug textual output interface</param>
	[ImportingConstructor]
	public AudioResamplerFactory(TORBEVIA.Core.IDebugLog dbgLog)
	{
		_DebugLog	= dbgLog;
		// BeginUse() here is paired with EndUse() in Dispose; both the finalizer and Dispose call EndUse().
		global::FfmpegNative.BeginUse();
		_resamplers	= new List<IAudioResamplerInfo>();
		_resamplers.Add(new AudioResamplerInfo("AudioResamplerFFMPEG", "FFMPEG audio resampler", "Audio resampler based on FFMPEG open software library"));
	}

///<summary>Finalizer - calls Dispose(false)</summary>
	~AudioResamplerFactory()
	{
		Dispose(false);
	}

///<summary>Create an instance of an audio resampler</summary>
	public virtual IAudioResampler CreateItem(IAudioResamplerInfo info, ICreatingParams prms)
	{
		// A null info gives the FFMPEG resampler; the name "AudioResamplerSimple" also gives
		// AudioResamplerFake, and an unknown id gives null.
		if (info == null)
			return new AudioResamplerFFMPEG(_DebugLog, _MediaSystem);
		if (info.Id == "AudioResamplerFFMPEG")
			return new AudioResamplerFFMPEG(_DebugLog, _MediaSystem);
		if (info.Id == "AudioResamplerSimple")
			return new AudioResamplerFake();
		if (info.Id == "AudioResamplerFake")
			return new AudioResamplerFake();
		return null;
	}

///<summary>Get the available resamplers</summary>
	public virtual IEnumerable<IAudioResamplerInfo> GetItemsInfo() {return _resamplers;}
	IEnumerable IFactoryBase.GetItemsInfo() {return _resamplers;}

///<summary>Pass a media system to the audio resampler factory - may be invoked multiple times</summary>
	public virtual void SetMediaSystem(IMediaSystem mediaSys)
	{
		_MediaSystem		= mediaSys;
	}

///<summary>Dispose method for disposable sender (outside finalization context, so can dispose of stored scalars)</summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			global::FfmpegNative.EndUse();
		}
		else
		{
			global::FfmpegNative.EndUse();
		}
	}

///<summary>Dispose of active resources</summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

// available resamplers
	List<IAudioResamplerInfo> _resamplers;

// diagnostic handle
	TORBEVIA.Core.IDebugLog			_DebugLog;

// media system owning this filter
	IMediaSystem				_MediaSystem;
}
//=====————————————————————————————————————————————————————————————————————————
///<summary>Primitive fake resampler interface</summary>
public class AudioResamplerSimple : IAudioResampler, IDisposable
{
#region /* codeblock */
// basic resampler variables
	private int					_OutSampleRate;
	private IMediaStream		_InStream;
#endregion /* codeblock */

	public AudioResamplerSimple()
	{
		_OutSampleRate				= 0;
		_InStream					= null;
	}

///<summary>Finalizer - calls Dispose(false)</summary>
	~AudioResamplerSimple()
	{
		Dispose(false);
	}

#region /* codeblock */
///<summary>Dispose method (outside finalization context, so can release contained objects)</summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose(
			[MarshalAs(UnmanagedType.U1)] bool disposing
		)
	{
		if (disposing)
		{
			_OutSampleRate		= 0;
			_InStream			= null;
		}
		else
		{
			_OutSampleRate		= 0;
			_InStream			= null;
		}
	}

///<summary>Dispose of active resources</summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

//=== Interface IAudioResampler

///<summary>Get the current target output format</summary>
///<remarks>This method may return null if the resampler is not yet initialized.</remarks>
	public virtual IMediaFormat TargetFormat
	{
		get
		{
			IAudioFormat fmt_in		= _InStream?.Format as IAudioFormat;
			if (fmt_in == null)
				return null;
			int iRate				= _OutSampleRate;
			if (iRate == 0)
				return null;
			Fractional oRate		= new Fractional(1u, (uint)iRate);
			return new AudioFormat(oRate, fmt_in.Channels, fmt_in.Encoding,
					fmt_in.BitsPerSample, 0);
		}
	}

///<summary>Init resampler; the input stream is passed through unchanged</summary>
///<param name="in_stream">input stream</param>
///<param name="out_stream_format">output format (ignored)</param>
///<returns>the input stream</returns>
	public virtual IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format)
	{
		_InStream				= in_stream;
		return in_stream;
	}

///<summary>Reset the resampler's state</summary>
	public virtual void Reset()
	{
	}

///<summary>Process a media sample</summary>
	public virtual MediaSample ProcessMediaSample(MediaSample sample)
	{
		return sample;
	}

///<summary>Flush all (residual) input and output data</summary>
	public virtual void Flush()
	{
	}

///<summary>Get the current delay (latency) in the resampler</summary>
///<returns>resampling delay</returns>
	public virtual MediaTime Delay
	{
		get
		{
			// Throws if called before Init, because _InStream is null until then.
			MediaTime mdur			= new MediaTime(0, _InStream.Format.SamplingPeriod);
			return mdur;
		}
	}

///<summary>Substantiate a MediaTime value described in the input sample rate in the output sample rate</summary>
///<param name="in_duration">the duration in the input sample rate</param>
///<returns> the value of argument in the output sample rate</returns>
	public virtual MediaTime GetDuration(MediaTime in_duration)
	{
		return in_duration;
	}

///<summary>Set the output sample frequency</summary>
	public virtual int SampleRate
	{
		get
		{
			return _OutSampleRate;
		}
		set
		{
			_OutSampleRate	= value;
		}
	}
#endregion /* codeblock */
}
//=====————————————————————————————————————————————————————————————————————————
///<summary>Primitive fake resampler interface</summary>
public class AudioResamplerFake : IAudioResampler, IDisposable
{
#region /* codeblock */
// basic resampler variables
	private int					_OutSampleRate;
	private IMediaStream		_InStream;
#endregion /* codeblock */

	public AudioResamplerFake()
	{
		_OutSampleRate				= 0;
		_InStream					= null;
	}

///<summary>Finalizer - calls Dispose(false)</summary>
	~AudioResamplerFake()
	{
		Dispose(false);
	}

#region /* codeblock */
///<summary>Dispose method (outside finalization context, so can release contained objects)</summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose(
			[MarshalAs(UnmanagedType.U1)] bool disposing
		)
	{
		if (disposing)
		{
			_OutSampleRate		= 0;
			_InStream			= null;
		}
		else
		{
			_OutSampleRate		= 0;
			_InStream			= null;
		}
	}

///<summary>Dispose of active resources</summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

//=== Interface IAudioResampler

///<summary>Get the current target output format</summary>
///<remarks>This method may return null if the resampler is not yet initialized.</remarks>
	public virtual IMediaFormat TargetFormat
	{
		get
		{
			IAudioFormat fmt_in		= _InStream?.Format as IAudioFormat;
			if (fmt_in == null)
				return null;
			int iRate				= _OutSampleRate;
			if (iRate == 0)
				return null;
			Fractional oRate		= new Fractional(1u, (uint)iRate);
			return new AudioFormat(oRate, fmt_in.Channels, fmt_in.Encoding,
					fmt_in.BitsPerSample, 0);
		}
	}

///<summary>Init resampler; the input stream is passed through unchanged</summary>
///<param name="in_stream">input stream</param>
///<param name="out_stream_format">output format (ignored)</param>
///<returns>the input stream</returns>
	public virtual IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format)
	{
		_InStream				= in_stream;
		return in_stream;
	}

///<summary>Reset the resampler's state</summary>
	public virtual void Reset()
	{
	}

///<summary>Process a media sample</summary>
	public virtual MediaSample ProcessMediaSample(MediaSample sample)
	{
		return sample;
	}

///<summary>Flush all (residual) input and output data</summary>
	public virtual void Flush()
	{
	}

///<summary>Get the current delay (latency) in the resampler</summary>
///<returns>resampling delay</returns>
	public virtual MediaTime Delay
	{
		get
		{
			MediaTime mdur			= new MediaTime(0, _InStream.Format.SamplingPeriod);
			return mdur;
		}
	}

///<summary>Substantiate a MediaTime value described in the input sample rate in the output sample rate</summary>
///<param name="in_duration">the duration in the input sample rate</param>
///<returns> the value of argument in the output sample rate</returns>
	public virtual MediaTime GetDuration(MediaTime in_duration)
	{
		return in_duration;
	}

///<summary>Set the output sample frequency</summary>
	public virtual int SampleRate
	{
		get
		{
			return _OutSampleRate;
		}
		set
		{
			_OutSampleRate	= value;
		}
	}
#endregion /* codeblock */
}
//=====————————————————————————————————————————————————————————————————————————
public class RdrStreamInfo
{
	public unsafe global::AVStream* AvStream;
	public IMediaFormat		Format;
	public string				StreamId;
	public IMediaStream			Stream;
	public MediaTime			Position;
	public MediaTime			LastActPos;
	public MediaTime			StreamEndPos;
	public bool					UseFirstDts;
	public bool					VarBitRate;
}
//=====————————————————————————————————————————————————————————————————————————
public unsafe partial class MediaReaderFfmpeg : IMediaReader, IDisposable
{
#region /* codeblock */
///<summary>CTOR</summary>
	public MediaReaderFfmpeg(TORBEVIA.Core.IDebugLog dbgLog, IMediaSystem mediaSys)
	{
		_name						= "";
		_DebugLog					= dbgLog;
		_MediaSys					= mediaSys;
		_mediaBufferCache			= mediaSys.CreateMediaBufferCache(nameof(MediaReaderFfmpeg));
		_ResourceUrl				= null;

		_MyFileReader				= null;
		_AvFormatContext			= null;
		_MyAvioContext				= null;

		_Streams					= null;
		_SeekToKeyFrame				= false;

		_EndOfStream				= false;

		_MaxTotalDuration.SetInvalid();

		_BestAudioIndex				= -1;
		_BestVideoIndex				= -1;
	}

///<summary>Finalizer - calls Dispose(false)</summary>
	~MediaReaderFfmpeg()
	{
		Dispose(false);
	}

///<summary>Release the buffer cache and close the FFMPEG resources</summary>
	private void doReleaseResources()
	{
		if (_mediaBufferCache!=null) { ((IDisposable)_mediaBufferCache).Dispose(); _mediaBufferCache=null; }
		_DebugLog				= null;
		_ResourceUrl			= null;
		doCloseFfmpeg();
	}

///<summary>Dispose method for disposable sender (outside finalization context, so can dispose of stored scalars)</summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
		// dispose of anything that (may) consume resources (e.g. unmanaged side).
			doReleaseResources();
		}
		else
		{
			doReleaseResources();
		}
	}
#endregion /* codeblock */

///<summary>Dispose of active resources</summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

//=== Interface IMediaReader

///<summary>Get the demuxed streams that are output from the reader</summary>
	public virtual IEnumerable<IMediaStream> Streams
	{
		get
		{
			List<IMediaStream> lstStreams	= new List<IMediaStream>();
			RdrStreamInfo[] ARdrStreamInfo	= _Streams;
			if (ARdrStreamInfo!=null)
			{
				foreach (RdrStreamInfo  rdrInfo in ARdrStreamInfo)
				{
					lstStreams.Add(rdrInfo.Stream);
				}
			}
			return lstStreams;
		}
	}

///<summary>Get the seek interface without using QueryInterrface</summary>
	public virtual IMediaSeek GetSeeker()
	{
		return this;
	}

///<summary>Get the last retrieved track position</summary>
///<returns>Last retrieved position (or zero on failure)</returns>
	public virtual MediaTime Position
	{
		get
		{	// assume this refers to demux/audio pipeline stream[0]
			RdrStreamInfo rdrInfo;
			// Position and Duration look only at stream 0.
			if (_Streams!=null && 0 < _Streams.GetLength(0))
			{
				rdrInfo					= _Streams[0];
				if (rdrInfo!=null && rdrInfo.Format!=null)
				{
					// Falls back to the last actual position when no current position is defined.
					return rdrInfo.Position.IsDefined ? rdrInfo.Position : rdrInfo.LastActPos;
				}
			}
			// A zero time with a zero period is returned when no stream is open.
			return new MediaTime(0, 0u, 0u);
		}
		set
		{
			doSeek(value);
		}
	}

///<summary>Get the media duration</summary>
///<returns>Media duration or an invalid value if this cannot be determined</returns>
	public virtual MediaTime Duration
	{
		get
		{	// assume this refers to demux/audio pipeline stream[0]
			MediaTime dur			= default(MediaTime);
			dur.SetInvalid();
			RdrStreamInfo rdrInfo;
			if (_Streams!=null && 0 < _Streams.GetLength(0))
			{
				rdrInfo					= _Streams[0];
				if (rdrInfo!=null && rdrInfo.Format!=null)
				{
					dur					= rdrInfo.StreamEndPos;
				}
			}
			// A stream-0 end that is not defined is replaced by the overall maximum duration found
			// in doSetMediaDuration.
			if (!dur.IsDefined)
				dur					= _MaxTotalDuration;
			return dur;
		}
	}

///<summary>Get the media url</summary>
///<returns>Url being presented or picked up from</returns>
	public virtual string Url 
	{
		get
		{
			return _ResourceUrl;
		}
	}

///<summary>Start reading a file resource from an url</summary>
///<param name="url">the url for which this object is to be prepared</param>
///<param name="out_steam_format">the output stream format</param>
///<returns>true if the resource was opened, else false</returns>
///<remarks>closes any open resource prior to attempting the open</remarks>
	[return: MarshalAs(UnmanagedType.U1)]
	public virtual bool Open(string url, IAudioFormat out_steam_format)
	{
		// Any resource already open is closed first, even when the new url is null and Open
		// returns false.
		doCloseFfmpeg();
		_ResourceUrl				= url;
		return url!=null ? doOpenFfmpeg() : false;
	}

///<summary>Get the name of the reader</summary>
	public virtual string Name
	{
		get
		{
			return _name;
		}
	}

///<summary>Check if file is opened</summary>
///<returns>true if the reader has a valid resource opened, else false</returns>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsOpened()
	{
		// Open means both the native format context and the stream table exist.
		return _AvFormatContext!=null && _Streams!=null;
	}

	public int GetVideoStreamIndex()
	{
		return _BestVideoIndex;
	}
	public int GetAudioStreamIndex()
	{
		return _BestAudioIndex;
	}

///<summary>Attempt to infer media duration from available sample durations</summary>
	private void doSetMediaDuration()
	{
		MediaTime maxDur		= default(MediaTime);
		maxDur.SetInvalid();
		if (_Streams==null || _Streams.GetLength(0)==0)
		{
			Debug.Assert(false, "media has no valid streams -- cannot estimate duration");
			return;
		}
		uint ix;
		uint ic					= (uint)_Streams.GetLength(0);
		RdrStreamInfo rdrInfo;
		for (ix=0; ix<ic; ++ix)
		{
			rdrInfo				= _Streams[ix];
			if (rdrInfo!=null && rdrInfo.Format!=null)
			{
				MediaTime lpDur	= doGetStreamDuration(ix);
				if (lpDur.IsDefined)
				{
					if (!maxDur.IsDefined || (lpDur>maxDur)) maxDur=lpDur;
				}
				// Each stream end is raised to at least the largest duration seen so far, so
				// streams visited later are stretched to the running maximum, while earlier
				// streams keep their own value.
				if (maxDur.IsDefined) rdrInfo.StreamEndPos.SetGE(maxDur);
			}
		}
		// The muxer duration is used only when no stream gave a defined, non-zero duration; a
		// defined per-stream duration always wins over the container value.
		if (!maxDur.IsDefined || maxDur.SamplePosition==0)
		{	// try use the muxer duration
			if (_AvFormatContext!=null)
			{
				// The container duration, in AV_TIME_BASE units, so 5000000 means 5 seconds.
				long duration		= _AvFormatContext->duration;
				// AV_NOPTS_VALUE (long.MinValue) marks an unknown duration, and zero or negative
				// values are also ignored, so _MaxTotalDuration stays unchanged in those cases.
				if (duration!=AV_NOPTS_VALUE && duration>0)
				{
					var ffmpegTime	= new MediaTime(duration,new Fractional(1u,AV_TIME_BASE));
					maxDur			= ffmpegTime;
				}
			}
		}
		if (maxDur.IsDefined) _MaxTotalDuration=maxDur;
	}

///<summary>Check if the resource url ends with the given extension (case is ignored)</summary>
[return: MarshalAs(UnmanagedType.U1)]
	private bool doCheckExtension(sbyte* ext_specified)
	{
		var ext_s					= ext_specified;
		if (ext_specified!=null && *ext_specified!=0)
		{	// Determine extension length
			do
			{
				++ext_s;
			} while (*ext_s!=0);
			uint ext_len			= (uint)(ext_s-ext_specified);
			uint url_len			= (uint)_ResourceUrl.Length;
		// Check against specified extension
			for (uint ix=0; ix<ext_len; ++ix)
			{
				// Compares the extension with the last ext_len characters of the url.
				char urlC			= _ResourceUrl[(int)(url_len-ext_len) + (int)ix];
				sbyte extC			= *(ext_specified+ix);
				if (urlC!=(byte)extC)
				{	// check if difference arises from case error only
					// A mismatch is forgiven only when the url character is an ASCII letter and
					// the two characters differ only in the 0x20 case bit.
					if (!((urlC>=0x41u && urlC<=0x5Au) || (urlC>=0x61u && urlC<=0x7Au)))
						return false;	// characters actually different
					if (((extC ^ urlC) & ~0x20) != 0)
						return false;	// characters actually different
				}
			}
			return true;
		}
		return true;
	}

///<summary>Estimate mp3 duration from file size, bit rate and stream start position</summary>
	private unsafe MediaTime doEstimateMp3Duration(IAudioFormat format, ParseAudioMpegStreamInfo* mpg_info)
	{
		if (!doMpegStreamAnalysis(mpg_info)) return MediaTime.InvalidValue;
		uint samplingRate			= AudioFormatHelper.SampleFrequency(format);
		uint blockAlign				= AudioFormatHelper.FormatBlockingSize(format);
		ulong bitRate				= format.BitRate;
		// The estimate is made only when the format bit rate equals the parsed stream bit rate
		// (kbit/s times 1000) and the sample rate equals the parsed minimum rate; any mismatch
		// gives an invalid time instead of a wrong one.
		if (bitRate==(uint)(mpg_info->Bitrate*1000) && (int)samplingRate==mpg_info->MinSampleRate)
		{	// estimate blocks involved in size
		// if min == max bit rates, use simple integer divide, else more accurate but less efficient method
			ulong uNblocks;
			if ((uint)mpg_info->MinFrameBitrate<(uint)mpg_info->MaxFrameBitrate)
			{
				// Bytes times samples per second, divided by bytes per second times samples per
				// block, gives a block count; e.g. 1,440,000 bytes at 44100 Hz, 128000 bit/s
				// (16000 bytes/s) and 1152 samples per block gives 3445 blocks, about 90 seconds.
				uNblocks			= (ulong)(mpg_info->Size*samplingRate)/((uint)(bitRate>>3)*blockAlign);
			}
			else
			{
				// With a constant frame bit rate the size is divided directly by MinFrameBitrate.
				uNblocks			= (ulong)mpg_info->Size/(uint)mpg_info->MinFrameBitrate;
			}
			// The duration is the block count times samples per block, in units of 1/samplingRate
			// seconds.
			return new MediaTime(blockAlign*(long)uNblocks,1u,samplingRate);
		}
		return MediaTime.InvalidValue;
	}

///<summary>Estimate avi / wav stream size from file size and stream start position</summary>
[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool doEstimateWavMpegStreamSize(ParseAudioMpegStreamInfo* trinfo)
	{
		// Start and Size stay -1 on every failure path, and the method returns true only when a
		// data chunk was found.
		trinfo->Start=trinfo->Size=-1;
		// The current avio position is saved and restored at the end, so the caller's read
		// position does not move.
		long pos					= global::FfmpegNative.avio_seek(_MyAvioContext, 0, SEEK_CUR);
		if (pos>=0)
		{
			long rsize				= global::FfmpegNative.avio_size(_MyAvioContext);
			// Twelve bytes is the least needed for the RIFF tag, size and WAVE form type; the
			// 8-byte RIFF header is then removed, so rsize is compared with the RIFF size field.
			if (rsize>=12)
			{
				rsize-=8;
				if (0 == global::FfmpegNative.avio_seek(_MyAvioContext, 0, SEEK_SET))
				{
					uint tag		= global::FfmpegNative.avio_rl32(_MyAvioContext);
					uint size		= global::FfmpegNative.avio_rl32(_MyAvioContext);
					uint format		= global::FfmpegNative.avio_rl32(_MyAvioContext);
					// RIFF chunks are padded to an even length, so an odd size is rounded up
					// before it is compared or skipped.
					if ((size&1)!=0) ++size;
					if (tag==TagRiff && format==TagWave
							&& size==rsize && rsize>8)
					{
						for (;;)
						{
							tag		= global::FfmpegNative.avio_rl32(_MyAvioContext);
							size	= global::FfmpegNative.avio_rl32(_MyAvioContext);
							// Each chunk header takes 8 bytes off the remaining budget; the loop
							// stops once 8 bytes or fewer remain, so a damaged size cannot make it
							// read past the file.
							rsize	-= 8;
							if (tag==TagData)
							{
								// Start is the position right after the data chunk header, and
								// Size is the unpadded chunk length.
								trinfo->Start=global::FfmpegNative.avio_seek(_MyAvioContext, 0, SEEK_CUR);
								trinfo->Size =size;
								break;
							}
							if ((size&1)!=0) ++size;
							long toskip	= (long)size;
							// A failed skip ends the search and leaves Size at -1.
							if (global::FfmpegNative.avio_skip(_MyAvioContext, toskip)<0)
								break;
							rsize	-= toskip;
							if (rsize<=8) break;
						}
					}
				}
			}
			global::FfmpegNative.avio_seek(_MyAvioContext, pos, SEEK_SET);
		}
		return trinfo->Size>=0;
	}

///<summary>Estimate mp3 stream size from file size and stream start position</summary>
[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool doEstimateMp3MpegStreamSize(ParseAudioMpegStreamInfo* trinfo)
	{
		trinfo->Start=trinfo->Size=-1;
		long pos					= global::FfmpegNative.avio_seek(_MyAvioContext, 0, SEEK_CUR);
		long size;
		if (pos>=0)
		{
			size					= global::FfmpegNative.avio_size(_MyAvioContext);
			if (size>=0)
			{
				uint ilyrics200size;
				uint id3v2size		= doGetMpegFileID3V2Size();
				uint id3v1size		= doGetMpegFileID3V1Size();
				// Trailing tags are removed from the end in a fixed order: ID3v1 first, then
				// Lyrics200 (looked for only when ID3v1 is present), then APEv2; each probe gets
				// the end offset left by the step before it.
				size				-= id3v1size;
				ilyrics200size		= 0;
				if (id3v1size!=0)
					ilyrics200size	= doGetLyrics200Size(size);
				size				-= ilyrics200size;
				uint iapeSize		= doGetApeV2Size(size);
				trinfo->Start		= id3v2size;
				// The leading ID3v2 tag is removed as well, so Start is the first audio byte and
				// Size counts only audio bytes.
				trinfo->Size		= size-iapeSize-id3v2size;
			}
			global::FfmpegNative.avio_seek(_MyAvioContext, pos, SEEK_SET);
		}
		return trinfo->Size>=0;
	}

///<summary>Get mp3 ID3v1 total size located at end of file</summary>
	private unsafe uint doGetMpegFileID3V1Size()
	{
		var fsize					= global::FfmpegNative.avio_size(_MyAvioContext);
		if (fsize>=128)
		{
			fsize-=128;
			// ID3v1 is a fixed 128-byte block at the end of the file; if the seek does not land
			// exactly there, the tag is treated as absent.
			if (fsize!=global::FfmpegNative.avio_seek(_MyAvioContext, fsize, SEEK_SET))
				return 0;
			uint iTAG				= global::FfmpegNative.avio_rl24(_MyAvioContext);
			// Only the first three bytes are compared with TagId3v1, read as little-endian.
			return iTAG!=TagId3v1 ? 0u : 128u;
		}
		return 0;
	}

//=== variables

// seek origins
	private const int			SEEK_SET = 0;
	private const int			SEEK_CUR = 1;

// FFMPEG constants
	private const long			AV_NOPTS_VALUE = long.MinValue;
	private const uint			AV_TIME_BASE = 1000000u;

// little endian chunk tags
	private const uint			TagRiff = 0x46464952u;	// "RIFF"
	private const uint			TagWave = 0x45564157u;	// "WAVE"
	private const uint			TagData = 0x61746164u;	// "data"
	private const uint			TagId3v1 = 0x474154u;	// "TAG"

// transient managed variables (not saved during Dispose)
	private TORBEVIA.Core.IDebugLog				_DebugLog;
	private IMediaSystem			_MediaSys;
	private IMediaBufferCache		_mediaBufferCache;

// transient native variables (not saved during Dispose)
	private FfmpegIOStubs*	_MyFileReader;
	private global::AVFormatContext*	_AvFormatContext;
	private global::AVIOContext*		_MyAvioContext;

// state control variables
	private string				_ResourceUrl;
	private RdrStreamInfo[]		_Streams;

	private bool				_SeekToKeyFrame;
	private bool				_EndOfStream;

	private MediaTime			_MaxTotalDuration;

	private int					_BestVideoIndex;
	private int					_BestAudioIndex;

	private string				_name;
}
//=====————————————————————————————————————————————————————————————————————————
public class MediaFileReaderInfoFfmpeg : BaseInfo, IMediaFileReaderInfo
{
	public MediaFileReaderInfoFfmpeg(string id, string name, string desc)
		: base(id, name, desc)
	{
		_Extensions					= new List<string>();
	}

///<summary>Add a supported file type</summary>
///<param name="ext">a pointer to a null-terminated array of characters holding the extension</param>
	public unsafe void AddFileType(char* ext)
	{
		string str = new string(ext);
		_Extensions.Add(str);
	}

///<summary>Get the supported file types of demuxer (a list of extensions)</summary>
	public virtual IEnumerable<string> SupportedFileExtensions
	{
		get
		{
			return _Extensions;
		}
	}

// file extensions supported by this media reader
	List<string>				_Extensions;
}
//=====————————————————————————————————————————————————————————————————————————
[Export(typeof(IMediaFileFactory)), PartCreationPolicy(CreationPolicy.Shared)]
public partial class MediaReaderFfmpegFactory : IMediaFileFactory, IDisposable
{
	///<summary>Finalizer - calls Dispose(false)</summary>
	~MediaReaderFfmpegFactory()
	{
		Dispose(false);
	}

///<summary>Create an instance of an file reader</summary>
	public virtual IMediaReader CreateItem(IMediaFileReaderInfo info, ICreatingParams prms)
	{
		if (info!=null && info.Id=="MediaReaderFfmpeg")
			return new MediaReaderFfmpeg(_DebugLog, _MediaSystem);
		return null;
	}

///<summary>Get the supported file types (an enumeration of structures of filetype/createinfo)</summary>
	public virtual IEnumerable<IMediaFileReaderInfo> GetItemsInfo() {return _filereaders;}
	IEnumerable IFactoryBase.GetItemsInfo() {return _filereaders;}

///<summary>Pass a media system to the media reader factory - may be invoked multiple times</summary>
	public virtual void SetMediaSystem(IMediaSystem mediaSys)
	{
		_MediaSystem				= mediaSys;
	}

///<summary>Dispose method for disposable sender (outside finalization context, so can dispose of stored scalars)</summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			global::FfmpegNative.EndUse();
		}
		else
		{
			global::FfmpegNative.EndUse();
		}
	}

///<summary>Dispose of active resources</summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	//=== variables

// file readers supported by this factory
	private List<IMediaFileReaderInfo>	_filereaders;

// diagnostic handle
	private TORBEVIA.Core.IDebugLog			_DebugLog;

// media system owning this filter
	private IMediaSystem				_MediaSystem;
}
}
