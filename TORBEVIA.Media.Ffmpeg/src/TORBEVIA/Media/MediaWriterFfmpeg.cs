/*
 * Muxes already-encoded media samples into a container through FFmpeg, writing through a custom
 * AVIO context built on the _MyFileWriter callbacks. The constructor looks up the muxer, while
 * Start and SetMediaSample act only once a format context exists and the header has been written.
 * Each sample is routed by stream id to its WrtStreamInfo, written as a regular or planar packet,
 * and on success advances that stream's position. Stop and disposal close FFmpeg. The file also
 * defines the per-stream record and a plain holder for writer description data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;


namespace TORBEVIA.Media
{
	#region WrtStreamInfo
	public class WrtStreamInfo
	{
        //temporary variables not included into the disposable section
        //of this class (empty by default constructor)
        //use them without any instance deallocation concerns
		unsafe public AVStream*	AvStream;
		public IMediaFormat		Format;
		public string			StreamId;
		public IMediaStream		Stream;
		/// <summary>
		/// Advanced by each successfully written packet's duration.
		/// </summary>
		public MediaTime		Position;
		public UInt32			StreamIndex;
		/// <summary>
		/// Selects the planar packet path in SetMediaSample.
		/// </summary>
		public bool				IsPlanar;
	}
	#endregion


	#region MediaWriterFfmpeg
	public partial class MediaWriterFfmpeg : IMediaFileWriter, IDisposable
	{
		private IDebugLog				_DebugLog;
		private string					_ResourceUrl;
		unsafe private FfmpegIOStubs*	_MyFileWriter;
		unsafe private AVOutputFormat*	_ContainerMuxer;
		unsafe private AVFormatContext*	_AvFormatContext;
		unsafe private AVIOContext*		_MyAvioContext;
		private List<WrtStreamInfo>		_Streams;

		// Temp stuff
		unsafe private byte*			_Buffer;
		/// <summary>
		/// Capacity of _Buffer in bytes; it only grows until the buffer is freed.
		/// </summary>
		private UInt32					_BufSize;

		private IMediaFileWriterInfo	_CreationInfo;

		/// <summary>
		/// Start and SetMediaSample refuse to work until this is true.
		/// </summary>
		private bool					_IsHeaderWritten;
		
		// Constructor
		unsafe public MediaWriterFfmpeg(IDebugLog dbgLog, IMediaFileWriterInfo creationInfo)
		{
			_DebugLog			=	dbgLog;
			_ResourceUrl		=	null;
			_MyFileWriter		=	null;
			_ContainerMuxer		=	null;
			_AvFormatContext	=	null;
			_MyAvioContext		=	null;
			_Streams			=	null;
			_CreationInfo		=	creationInfo;
			_IsHeaderWritten	=	false;
			_Buffer				=	null;
			_BufSize			=	0;
			// The muxer lookup runs in the constructor, so the container choice is fixed from
			// creation info before any other call.
			doLookupFfmpegMuxer();
		}

		#region IDisposable
		/// <summary>
		/// Both paths close FFmpeg; the managed path goes through implCleanup, which runs the same
		/// cleanup.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				implCleanup();
			else
			{
				doCleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion


		#region IMediaFileWriter
		/// <summary>
		/// Starts nothing itself; it only reports whether the muxer, the context and the written
		/// header are all in place, and asserts otherwise.
		/// </summary>
		public virtual bool Start()
		{
			unsafe
			{
				bool res = false;
				if (_ContainerMuxer != null && _AvFormatContext != null && _IsHeaderWritten)
				{
					res = true;
				}
				else
				{
					Debug.Assert(false, "FFMPEG media writer: sequence error: Init() must be called before calling this method");
				}

				return res;
			}
		}

		public virtual void Stop()
		{
			doCloseFfmpeg();
		}

		public virtual bool SetMediaSample(MediaSample media_sample, IMediaSampleContext context)
		{
			unsafe
			{
				if (_ContainerMuxer != null && _AvFormatContext != null && _IsHeaderWritten)
				{
					if (media_sample.IsValid() && media_sample.Stream != null)
					{
						WrtStreamInfo trg	=	null;
						// A linear search by stream id where the first match wins, so a duplicate
						// id never receives samples.
						foreach (var item in _Streams)
						{
							if (item.StreamId == media_sample.Stream.StreamId)
							{
								trg	=	item;
								break;
							}
						}

						if (trg == null)
						{
							Debug.Assert(false, "FFMPEG media writer: invalid media sample (does not belong to any configured stream)");
							return false;
						}

						//insert into AV packet
						Boolean resWrite;
						// The packet duration in samples, truncated to 32 bits; the same value
						// advances the stream position.
						var		pktDuration = (UInt32) media_sample.Duration.SamplePosition;

						var		buf  = media_sample.Buffer;
						if (buf == null)
						{
							Debug.Assert(false, "FFMPEG media writer: Invalid media buffer within input sample (does not contain audio)");
							return false;
						}

						// A raw pointer into the sample buffer, which must stay alive until the
						// write returns.
						var srcPtr		= buf.Data;
						var mdBuf		= (byte*) srcPtr.ToPointer();
						var mdBufSize	= (UInt32) buf.DataSize;

						if (!trg.IsPlanar)
						{
							resWrite = doWriteRegularPacket(trg, mdBuf, mdBufSize, pktDuration);
						}
						else
						{
							resWrite = doWritePlanarPacket(trg, mdBuf, mdBufSize, pktDuration);
						}

						// The position moves only after a successful write, so a failed packet
						// leaves later timestamps unchanged.
						if (resWrite)
							trg.Position = trg.Position + pktDuration;

						return resWrite;
					}
					else
					{
						Debug.Assert(false, "FFMPEG media writer: media sample argument must be specified");
						return false;
					}
				}
				else
				{
					Debug.Assert(false, "FFMPEG media writer: sequence error: Init() & Start() must be called before calling this method");
				}

				return false;
			} // unsafe
		}


		public bool IsOpened()
		{
			unsafe
			{
				// Reports open once the context and stream list exist, even before the header is
				// written.
				return (_AvFormatContext != null && _Streams != null);
			}
		}
		#endregion


		#region private methods
		private void implCleanup()
		{
			doCleanup();
		}

		private void doCleanup()
		{
			// Drops the log and creation info references before closing FFmpeg.
			_DebugLog		=	null;
			_CreationInfo	=	null;
			doCloseFfmpeg();
		}

		unsafe private Boolean doAllocCustomIoContext()
		{
			// The I/O buffer is 256 * 1024 = 262144 bytes, allocated with av_malloc.
			const int ffmpegIoBufSize = 256 * 1024;
			var ioBuffer = (byte*) FfmpegUtils.av_malloc(ffmpegIoBufSize);
			if (ioBuffer == null)
			{
				return false;
			}

			var ffCustomIO	= _MyFileWriter;
			var avioCtx		= (void*) ffCustomIO;
			// The write flag is 1; the opaque pointer is the writer stub itself, so its read,
			// write and seek callbacks receive their own state.
			var ioCtx		= FfmpegUtils.avio_alloc_context(ioBuffer, ffmpegIoBufSize, 1,  avioCtx, ffCustomIO->read_packet, ffCustomIO->write_packet, ffCustomIO->seek);
			_MyAvioContext	= ioCtx;
			if (ioCtx == null)
			{
				// If context creation fails, the I/O buffer is freed here because no context took
				// it.
				FfmpegUtils.av_free(ioBuffer);
				return false;
			}
			return true;
		}


		unsafe private Boolean doInsertVideoStream(IMediaStream str, IVideoFormat vfmt)
		{
			return true;
		}

		/// <summary>
		/// Grows only; zero frees the buffer. With 4096 bytes held, a request for 1000 keeps the
		/// buffer, while a request for 8192 frees it and allocates a new one without keeping its
		/// contents.
		/// </summary>
		unsafe private void doReallocBuffer(UInt32 new_size)
		{
			if (new_size == 0 || new_size > _BufSize)
			{
				if (_Buffer != null)
				{
					FfmpegUtils.av_free(_Buffer);
					_Buffer		=	null;
					_BufSize	=	0;
				}

				if (new_size != 0)
				{
					_Buffer		=	(byte*) FfmpegUtils.av_malloc(new_size);
					_BufSize	=	new_size;
				}
			}
		}
		#endregion
	}
	#endregion




	#region MediaFileWriterInfoFfmpeg
	/// <summary>
	/// Stores the container info and the supported media format list given at construction and
	/// returns them unchanged.
	/// </summary>
	public class MediaFileWriterInfoFfmpeg : BaseInfo, IMediaFileWriterInfo
	{
		private IMediaFileInfo										_ContainerInfo;
		private System.Collections.Generic.IEnumerable<IMediaFormatInfo>	_MediaFormats;
		
		public MediaFileWriterInfoFfmpeg(string id, string name, string desc, IMediaFileInfo finfo, System.Collections.Generic.IEnumerable<IMediaFormatInfo> fmt_list) : base(id, name, desc)
		{
			_ContainerInfo	=	null;
			_MediaFormats	=	null;
			_ContainerInfo	=	finfo;
			_MediaFormats	=	fmt_list;
		}

		#region IMediaFileWriterInfo
		public virtual IMediaFileInfo FileInfo
		{
			get
			{
				return _ContainerInfo;
			}
		}

		public virtual System.Collections.Generic.IEnumerable<IMediaFormatInfo> Formats
		{
			get
			{
				return _MediaFormats;
			}
		}
		#endregion
	}
	#endregion
}
