/*
 * Offers a fixed catalogue of Ffmpeg-backed file writer descriptions through MEF and creates
 * MediaWriterFfmpeg instances for entries from that catalogue. The importing constructor checks
 * its imports, begins native Ffmpeg use and fills the catalogue. GetItemsInfo exposes the
 * catalogue, and CreateItem checks each request against it. Disposal, whether explicit or through
 * the finalizer, ends the native use and drops the catalogue and the other references, so the
 * factory cannot be used afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.ExceptionServices;
//------- TORBEVIA.Core ---------
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
	/// <summary>
	/// With the Shared creation policy, a MEF container builds one factory for all importers of
	/// IMediaFileWriterFactory, so BeginUse runs once per container.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export(typeof(IMediaFileWriterFactory))]
	public class MediaWriterFfmpegFactory : IMediaFileWriterFactory, IDisposable
	{


		private IDebugLog _DebugLog;
		private HardcodedSettings _HardSettings;
		/// <summary>
		/// Writer descriptions built once in the constructor. Each pairs a container name, two
		/// titles, a file extension and the formats it accepts. Set to null by ClearAll.
		/// </summary>
		private List<IMediaFileWriterInfo> _Containers;

		private IMediaSystem _MediaSystem;

		[ImportingConstructor]
		public MediaWriterFfmpegFactory(IDebugLog dbgLog, SettingsManager setManager)
		{
			// Both imports are checked before BeginUse, so a rejected construction leaves no
			// native use that would need ending.
			if (setManager is null|| dbgLog is null)
			{
				throw new ArgumentNullException();
			}
			_DebugLog = dbgLog;
			_HardSettings = setManager.HardcodedSettingsInstance;
			// Paired with the EndUse call in ClearAll, which runs on Dispose or on finalization.
			global::FfmpegNative.BeginUse();

			_Containers = new List<IMediaFileWriterInfo>();
			{
				// Each block builds its own format list, so no two writers share one. For example,
				// wav and w64 get separate but equal lists of four audio formats.
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "pcm.fixed.le"));
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "pcm.float.le"));
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "mp2"));
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "mp3"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("wav", "RIFF/WAVE audio writer", "RIFF/WAVE audio muxer/writer", new MediaFileInfo(".wav", true), prms));
			}
			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "pcm.fixed.le"));
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "pcm.float.le"));
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "mp2"));
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "mp3"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("w64", "Sony Wave64 audio writer", "Sony Wave64 audio muxer/writer", new MediaFileInfo(".w64", true), prms));
			}

			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "mp2"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("mp2", "Raw MP2 audio writer", "Raw MPEG-1 Layer2 audio muxer/writer", new MediaFileInfo(".mp2", false), prms));
			}
			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "mp3"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("mp3", "Raw MP3 audio writer", "Raw MPEG-1 Layer3 audio muxer/writer", new MediaFileInfo(".mp3", false), prms));
			}

			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "aac"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("adts", "ADTS AAC audio writer", "ADTS MPEG2 Part7 stream muxer/writer with AAC (Advanced Audio Coding) codec", new MediaFileInfo(".aac.adts", false), prms));
			}
			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "aac"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("latm", "LATM AAC audio writer", "LOAS/LATM MPEG4 Part3 stream muxer/writer with AAC (Advanced Audio Coding) codec", new MediaFileInfo(".aac.latm", true), prms));
			}

			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "ac3"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("ac3", "Raw AC-3 audio writer", "Raw Dolby D (ATSC/A-52) audio muxer/writer with AC-3 codec", new MediaFileInfo(".ac3", false), prms));
			}
			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "ac3"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("spdif", "AC-3 on SP/DIF audio writer", "Dolby AC-3 codec on SP/DIF audio muxer/writer (IEC60958/IEC61937)", new MediaFileInfo(".ac3.spdif", false), prms));
			}

			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "eac3"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("eac3", "A/52 E-AC-3 (DD+) audio writer", "ATSC A/52:2012 Annex E (aka ETSI TS.102.366) audio muxer/writer with E-AC-3 (Dolby Digital Plus) codec ", new MediaFileInfo(".eac3", false), prms));
			}

			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "dts"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("dts", "Raw DTS audio writer", "Raw Coherent Acoustics DTS audio muxer/writer", new MediaFileInfo(".dts", false), prms));
			}

			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "vorbis"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("oga", "Ogg Vorbis audio writer", "Ogg Vorbis audio muxer/writer", new MediaFileInfo(".oga", true), prms));
			}
			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "vorbis"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("matroska", "Matroska Ogg Vorbis audio writer", "Matroska Ogg Vorbis audio muxer/writer", new MediaFileInfo(".mka", true), prms));
			}

			{
				var prms = new List<IMediaFormatInfo>();
				prms.Add(new MediaFormatInfo(EMediaFormatType.Audio, "flac"));
				_Containers.Add(new MediaFileWriterInfoFfmpeg("flac", "FLAC audio writer", "Lossless FLAC audio muxer/writer", new MediaFileInfo(".flac", true), prms));
			}
		}
		/// <summary>
		/// Runs only when Dispose was not called, because Dispose suppresses finalization. It still
		/// reaches ClearAll and so EndUse.
		/// </summary>
		~MediaWriterFfmpegFactory()
		{
			Dispose(false);
		}
		/// <summary>
		/// Returns a writer only for a description found in the catalogue by List.Contains, using
		/// the info's equality. A null or unlisted info yields null.
		/// </summary>
		public virtual IMediaFileWriter CreateItem(IMediaFileWriterInfo info, ICreatingParams prms)
		{
			if (!(info is null) && _Containers.Contains(info))
			{
				return new MediaWriterFfmpeg(_DebugLog, info);
			}
			return null;
		}
		public virtual IEnumerable<IMediaFileWriterInfo> GetItemsInfo()
		{
			// Returns the catalogue list itself rather than a copy, so callers hold the same
			// instances that CreateItem accepts.
			return _Containers;
		}
		IEnumerable IFactoryBase.GetItemsInfo()
		{
			// The non-generic interface view forwards to the typed method, so both return the same
			// list.
			return GetItemsInfo();
		}
		public virtual void SetMediaSystem(IMediaSystem sys)
		{
			this._MediaSystem = sys;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			// The disposing flag is not read, so explicit disposal and finalization take the same
			// path through ClearAll.
			ClearAll();
		}
		private void ClearAll()
		{
			// Ends the native use begun in the constructor before the managed references are
			// cleared.
			global::FfmpegNative.EndUse();
			_Containers = null;
			_HardSettings = null;
			this._DebugLog = null;
		}
		
		public void Dispose()
		{
			Dispose(true);
			// After explicit cleanup the finalizer must not run ClearAll again, since that would
			// call EndUse a second time.
			GC.SuppressFinalize(this);
		}
	}
}
