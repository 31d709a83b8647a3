/*
 * Exported through MEF as the shared IMediaDecoderFactory. Its constructor initialises the FFMPEG
 * library and builds two decoder descriptions, one for audio and one for video. Callers pick a
 * description from GetItemsInfo and pass it to CreateItem, which matches its Id and builds the
 * matching decoder with the factory's log and media system. SetMediaSystem must be called before
 * CreateItem: the field starts null, and the decoders' base constructor uses it. Dispose releases
 * the FFMPEG library and drops the description list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.ExceptionServices;
using NetHelpers;
using TORBEVIA;

#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 649
namespace TORBEVIA.Media {
    /// <summary>
    /// The Shared creation policy gives one factory instance per MEF container, so the library
    /// initialisation in the constructor runs once for that container.
    /// </summary>
    [Export(typeof(IMediaDecoderFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MediaDecoderFfmpegFactory : IMediaDecoderFactory
    {
        private List<IMediaDecoderInfo> _MediaDecoders = null;

        private TORBEVIA.Core.IDebugLog _DebugLog;
        private TORBEVIA.Core.HardcodedSettings _HardSettings;

        private IMediaSystem _MediaSystem = null;

        [ImportingConstructor]
        public MediaDecoderFfmpegFactory(TORBEVIA.Core.IDebugLog dbgLog, TORBEVIA.Core.SettingsManager setManager) {
            // Both imports are required; if either is null, the constructor throws
            // ArgumentNullException.
            if (setManager != null && dbgLog != null) {
                _MediaSystem = null;
                _DebugLog = dbgLog;
                _HardSettings = setManager.HardcodedSettingsInstance;

                // Initialize FFMPEG and codecs before any loads and usage!
                ffmpegCodecs.ffmpeg_InitLibraryAndCodecs();

                this._MediaDecoders = new List<IMediaDecoderInfo>();

                #region Initialization of available decoders
                // Init audio decoders

                MediaDecoderInfoFfmpeg adec = new MediaDecoderInfoFfmpeg(
                    "DecoderAudioFfmpeg", "FFMPEG audio stream decoder", "Audio stream decoder based on FFMPEG open software library");
                // Twelve PCM entries (fixed and float, little and big endian, at the listed bit
                // sizes) are followed by ten compressed encodings. Each entry uses rate 0 and one
                // channel, so the entries differ only in encoding name and bit size.
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 8, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 24, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.fixed.le", 32, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.float.le", 32, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.float.le", 64, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.fixed.be", 8, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.fixed.be", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.fixed.be", 24, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.fixed.be", 32, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.float.be", 32, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "pcm.float.be", 64, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "mp1", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "mp2", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "mp3", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "ac3", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "eac3", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "dts", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "aac", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "vorbis", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "flac", 16, (UInt64)0));
                adec.AddMediaFormat(new AudioFormat(0, 1, "cook", 16, (UInt64)0));

                this._MediaDecoders.Add(adec);


                // Init video decoders
                MediaDecoderInfoFfmpeg vdec = new MediaDecoderInfoFfmpeg(
                    "DecoderVideoFfmpeg", "FFMPEG video stream decoder", "Video stream decoder based on FFMPEG open software library");
                // The video description holds a single null format entry.
                vdec.AddMediaFormat(null);

                this._MediaDecoders.Add(vdec);
                #endregion
            } else
                throw new ArgumentNullException();
        }


        #region Disposing methods

        // Private methods for disposing:
        private void implDispose() {
            implCleanup();
        }


        /// <summary>
        /// Both branches run the same cleanup, which also releases the FFMPEG library.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(Boolean disposing)
        {
            // Because of optimizations it it must to call this method in the case of exception!

            if (disposing)
                implCleanup();
            else
                implCleanup();
        }


        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
       }
        #endregion

        
        public virtual IMediaDecoder CreateItem(IMediaDecoderInfo info, ICreatingParams prms)
        {
            if (info != null) {
                 // Id matching is exact and case-sensitive; a null info or an unknown Id returns
                 // null. Audio decoders are always created with resampling allowed.
                 if (info.Id == "DecoderAudioFfmpeg")
                    return new DecoderAudioFfmpeg(this._DebugLog, this._MediaSystem, true);
                else if (info.Id == "DecoderVideoFfmpeg")
                    return new DecoderVideoFfmpeg(this._DebugLog, this._MediaSystem);
            }
             return null;
        }


        public virtual IEnumerable<IMediaDecoderInfo> GetItemsInfo()
        {
            // Returns the internal list itself, not a copy, and null after Dispose.
            return _MediaDecoders;
        }

        IEnumerable IFactoryBase.GetItemsInfo()
        {
            // Both the generic and the non-generic GetItemsInfo return the same list.
            return _MediaDecoders;
         }


        public virtual void SetMediaSystem(IMediaSystem mediaSys) {
            _MediaSystem = mediaSys;
        }


        private void implCleanup() {
            // releasing of all resources (both automatic garbage and non-automatic unmanaged)
            ffmpegCodecs.ffmpeg_ReleaseCodecsAndLibrary();

            _MediaDecoders = null;

            _HardSettings = null;     // do not need to call "Dispose" for this

            _DebugLog = null;
        }
    }
}

#pragma warning restore 169
#pragma warning restore 414
#pragma warning restore 649
