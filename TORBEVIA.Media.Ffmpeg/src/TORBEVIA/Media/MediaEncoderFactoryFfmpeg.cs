/*
 * Describes the available FFMPEG encoders and creates them on request. The MEF-exported factory's
 * constructor registers FFMPEG and builds two info records, one for audio and one for video, each
 * listing its accepted input and output formats. CreateItem matches an info record's Id and
 * returns a new encoder, passing it the factory's debug log and the media system. SetMediaSystem
 * should therefore be called before CreateItem, or encoders receive a null media system. Disposing
 * unregisters FFMPEG and drops the info list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.ExceptionServices;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
	/// <summary>
	/// Plain holder of two format lists that describe one encoder to callers choosing an encoder by
	/// format.
	/// </summary>
	public class MediaEncoderInfoFfmpeg : BaseInfo, IMediaEncoderInfo
	{
		/// <summary>
		/// Both lists are created in the constructor, so they are never null. Add stores whatever
		/// it is given, duplicates and null included.
		/// </summary>
		private List<IMediaFormat> _SupportedInputMediaFormats;
		private List<IMediaFormat> _SupportedOutputMediaFormats;

		public MediaEncoderInfoFfmpeg(string id, string name, string desc) : base(id, name, desc)
		{
			_SupportedInputMediaFormats  = new List<IMediaFormat>();
			_SupportedOutputMediaFormats = new List<IMediaFormat>();
		}

		public void AddInputMediaFormat(IMediaFormat ext)
		{
			_SupportedInputMediaFormats.Add(ext);
		}

		public void AddOutputMediaFormat(IMediaFormat ext)
		{
			_SupportedOutputMediaFormats.Add(ext);
		}

		#region IMediaEncoderInfo
		/// <summary>
		/// Returns the live list rather than a copy, so formats added later are visible to anyone
		/// holding the enumerable.
		/// </summary>
		public virtual IEnumerable<IMediaFormat> SupportedInputMediaFormats
		{
			get
			{
				return _SupportedInputMediaFormats;
			}
		}
		public virtual IEnumerable<IMediaFormat> SupportedOutputMediaFormats
		{
			get
			{
				return _SupportedOutputMediaFormats;
			}
		}
		#endregion
	}// end class MediaEncoderInfoFfmpeg


	//  MediaEncoderFfmpegFactory
	//
	[Export(typeof(IMediaEncoderFactory)),
	PartCreationPolicy(CreationPolicy.Shared)]
	public class MediaEncoderFfmpegFactory : IMediaEncoderFactory, IDisposable
	{
		private List<IMediaEncoderInfo>		_MediaEncoders;
		private IDebugLog					_DebugLog;
		private HardcodedSettings			_HardSettings;
		private IMediaSystem				_MediaSystem;

		/// <summary>
		/// MEF supplies both arguments. The Shared creation policy on the class means one factory
		/// instance, and so one registration, per container.
		/// </summary>
		[ImportingConstructor]
		public MediaEncoderFfmpegFactory(IDebugLog dbgLog, SettingsManager setManager)
		{
			if (setManager != null && dbgLog != null)
			{
				_MediaSystem		= null;
				_DebugLog			= dbgLog;
				_HardSettings		= setManager.HardcodedSettingsInstance;

				// Codecs and muxers are registered once per factory; doCleanup undoes it.
				FfmpegUtils.av_register_all();

				//
				// IMediaEncoders

				_MediaEncoders = new List<IMediaEncoderInfo>();

				// The Id passed here is the key CreateItem compares against; the name and
				// description are only descriptive text.
				var mbaINFO = new MediaEncoderInfoFfmpeg("EncoderAudioFfmpeg", "FFMPEG audio stream encoder", "Audio stream encoder based on FFMPEG open software library");
				// Input is PCM only, in little-endian fixed or float forms; rate 0 and one channel
				// act as a pattern, not a real stream.
				mbaINFO.AddInputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 8, 0));
				mbaINFO.AddInputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 16, 0));
				mbaINFO.AddInputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 24, 0));
				mbaINFO.AddInputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 32, 0));
				mbaINFO.AddInputMediaFormat(new AudioFormat(0, 1, "pcm.float.le", 32, 0));
				mbaINFO.AddInputMediaFormat(new AudioFormat(0, 1, "pcm.float.le", 64, 0));
				// Output adds big-endian PCM and compressed formats; for compressed ones the 16 is
				// a nominal bit depth.
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le",	8, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 24, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 32, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.float.le", 32, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.float.le", 64, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.be",  8, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.be", 16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.be", 24, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.fixed.be", 32, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.float.be", 32, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "pcm.float.be", 64, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "mp2",	16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "mp3",	16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "ac3",	16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "eac3",  16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "aac",	16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "dts",	16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "vorbis", 16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "flac",	16, 0));
				mbaINFO.AddOutputMediaFormat(new AudioFormat(0, 1, "cook",	16, 0));
				_MediaEncoders.Add(mbaINFO);

				// The video entry is added after the audio one, so GetItemsInfo lists audio first.
				var mbvINFO = new MediaEncoderInfoFfmpeg("EncoderVideoFfmpeg", "FFMPEG video stream encoder", "Video stream encoder based on FFMPEG open software library");
				// Null entries stand for any format, since the video encoder encodes nothing.
				mbvINFO.AddInputMediaFormat(null);
				mbvINFO.AddOutputMediaFormat(null);
				_MediaEncoders.Add(mbvINFO);
			}
			else
			{
				// Both the log and the settings manager must be given.
				throw new ArgumentNullException();
			}
		}

		#region IDisposable
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				doCleanup();
			else
			{
				doCleanup();
			}
		}

		/// <summary>
		/// Suppressing finalization keeps the finalize path from running cleanup a second time
		/// after an explicit Dispose.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion


		#region IMediaEncoderFactory
		/// <summary>
		/// Returns null for a null info or an unknown Id. Each call builds a fresh encoder that
		/// shares the factory's log and media system references. After Dispose the log is null, so
		/// encoders created then receive a null log.
		/// </summary>
		public virtual IMediaEncoder CreateItem(IMediaEncoderInfo info, ICreatingParams prms)
		{
			if (info != null)
			{
				// Matched by Id string, so these Ids must stay equal to those given in the info
				// objects above.
				if (info.Id == "EncoderAudioFfmpeg")
					return new EncoderAudioFfmpeg( _DebugLog, _MediaSystem, true );

				if (info.Id == "EncoderVideoFfmpeg")
					return new EncoderVideoFfmpeg( _DebugLog, _MediaSystem ); 
			}

			return null;
		}

		/// <summary>
		/// Returns the internal list itself. After Dispose this is null.
		/// </summary>
		public virtual IEnumerable<IMediaEncoderInfo> GetItemsInfo()
		{
			return _MediaEncoders;
		}

		/// <summary>
		/// Returns the same list as GetItemsInfo, untyped.
		/// </summary>
		System.Collections.IEnumerable IFactoryBase.GetItemsInfo()
		{
				return _MediaEncoders;
		}


		/// <summary>
		/// Affects only encoders created after this call; existing encoders keep the reference they
		/// were given.
		/// </summary>
		public virtual void SetMediaSystem(IMediaSystem mediaSystem)
		{
			_MediaSystem	= mediaSystem;
		}
		#endregion


		#region private methods
		private void doCleanup()
		{
			// Runs on both dispose and finalize paths; the encoder list is null afterwards.
			FfmpegUtils.av_unregister_all();

			// Clearing these makes GetItemsInfo return null from now on.
			_MediaEncoders	=	null;
			_HardSettings	=	null;
			_DebugLog		=	null;
		}
		#endregion
	}
}
