/*
 * Video decoder that uses the same FFMPEG base and decoder interface but produces no output. Init
 * returns null, TargetFormat is null, and every sample passed in is disposed and answered with
 * MediaSample.InvalidValue. Disposal cleans up the base decoder state and then runs the base
 * Dispose.
 */
using System;
using System.Security;
using System.Runtime.ExceptionServices;
using NetHelpers;
using TORBEVIA;

#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 649
namespace TORBEVIA.Media {
    public class DecoderVideoFfmpeg : FfmpegMediaCodecBase, IMediaDecoder
    {
        // Is it coming or flush mode after Flush() method is called...
        private Boolean _FlushMode;

        public DecoderVideoFfmpeg(TORBEVIA.Core.IDebugLog dbgLog, IMediaSystem mediaSys) : base(false, dbgLog, mediaSys) {
        }


        #region Disposing methods

        // Private methods for disposing:
        private void implDispose() {
            doCleanupFfmpegMediaDecoderBase();
        }

        private void implFinalize() {
            doCleanupFfmpegMediaDecoderBase();
        }


        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(Boolean disposing)
        {
            // Because of optimizations it it must to call this method in the case of exception!

            if (disposing) {
                // The finally block makes the base Dispose run even if the decoder's own cleanup
                // throws.
                try { implDispose(); } finally {
                    base.Dispose(true);
                }
            } else {
                try { implFinalize();    } finally {
                    base.Dispose(false);
                }
            }
        }

        #endregion




        
        // IMediaDecoder interface implementation methods:
        public virtual IMediaFormat TargetFormat { get { return null; } }


        public virtual IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format) {
            return null;
        }


        public virtual void Reset() {
        }


        /// <summary>
        /// A valid sample that implements IDisposable is disposed here, so the caller must not use
        /// it afterwards. The result is InvalidValue in every case.
        /// </summary>
        public virtual MediaSample ProcessMediaSample(MediaSample sample) {
            if (sample.IsValid()) {
                IDisposable obj = sample as IDisposable;
                if (obj != null)  obj.Dispose();
                sample = MediaSample.InvalidValue;
            }
            return MediaSample.InvalidValue;
        }


        public virtual void Flush() {
            // Only records the mode.
            _FlushMode = true;
        }


        public virtual MediaTime Delay {
            get {
                return default(MediaTime);
            }
        }


        public virtual MediaTime GetDuration(MediaTime in_duration)
        {
            // The duration passes through unchanged.
            return in_duration;
        }





        // FfmpegMediaCodecBase overriden methods
        protected sealed override unsafe Boolean implSetupCodecOptionsAndContext() {
            // Both hooks report success without touching the codec context.
            return true;
        }

        protected sealed override unsafe Boolean implCheckAndUpdateOpenedCodec()
        {
            return true;
        }


        /// <summary>
        /// Private cleanup method...
        /// </summary>
        private void doCleanup() {
            this.doCleanupFfmpegMediaDecoderBase();
        }
    }
}

#pragma warning restore 169
#pragma warning restore 414
#pragma warning restore 649
