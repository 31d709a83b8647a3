/*
 * Provides a video encoder with no working encode path. Init returns null, and ProcessMediaSample
 * disposes any valid input and always returns an invalid sample. The codec setup hooks report
 * success without configuring anything. Disposal in either mode ends in the base class's decoder
 * cleanup, followed by base.Dispose.
 */
using System;
using TORBEVIA.Core;
using System.Runtime.ExceptionServices;

namespace TORBEVIA.Media
{
	public class EncoderVideoFfmpeg : FfmpegMediaCodecBase, IMediaEncoder, IDisposable
	{
		private IVideoFormat		_OutFormat;

		private bool				_FlushMode;

		public EncoderVideoFfmpeg(IDebugLog dbgLog, IMediaSystem mediaSystem) : base (false, dbgLog, mediaSystem)
		{
			_OutFormat		=	null;
			_FlushMode		=	false;
		}

		#region IDisposable
		/// <summary>
		/// The managed and finalizer paths both run the base decoder cleanup, and base.Dispose runs
		/// even if that cleanup throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					doCleanup();
				} 
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				try
				{
					doCleanupFfmpegMediaDecoderBase();
				} 
				finally
				{
					base.Dispose(disposing);
				}
			}
		}
		#endregion


		#region IMediaEncoder
		public virtual IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format)
		{
			return null;
		}

		public virtual void Reset()
		{
		}

		/// <summary>
		/// Valid input is disposed, so callers must not reuse it; no output is ever produced.
		/// </summary>
		public virtual MediaSample ProcessMediaSample(MediaSample sample)
		{
			if (sample.IsValid())
			{
				var disp = sample as IDisposable;
				if (disp != null)
					disp.Dispose();

				sample = MediaSample.InvalidValue;
			}

			return MediaSample.InvalidValue;
		}

		public virtual void Flush()
		{
			_FlushMode = true;
		}

		public virtual MediaTime Delay
		{
			get
			{
				// The reported delay is the default MediaTime value.
				return default(MediaTime);
			}
		}

		public virtual MediaTime GetDuration(MediaTime in_duration)
		{
			return in_duration;
		}

		public virtual IMediaFormat TargetFormat
		{
			get
			{
				// returns the generated output stream format
				return _OutFormat;
			}
		}
		#endregion


		#region abstract method necessary for use as part of  FfmpegMediaDecoderBase
		protected sealed override bool implSetupCodecOptionsAndContext()
		{
			return true;
		}

		protected sealed override bool implCheckAndUpdateOpenedCodec()
		{
			return true;
		}
		#endregion

		private void doCleanup()
		{
			doCleanupFfmpegMediaDecoderBase();
		}
	}
}
