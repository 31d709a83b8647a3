using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Media;

namespace Intercom.Common
{
    /// <summary>
    ///     Provides messenger opportunities
    /// </summary>
    public abstract class AudioClientConnect : IDisposable
    {
        #region constants

        /// <summary>
        ///     Quantity of samples per packet
        /// </summary>
        protected const int SAMPLES_PER_PACKET = 320;

        /// <summary>
        ///     Sampling frequency
        /// </summary>
        protected const uint FREQ = 16000;

        /// <summary>
        ///     Quantity of channels
        /// </summary>
        private const int CHANNEL_COUNT = 1;

        #endregion

        #region public

        /// <summary>
        ///     Formatting audio information for a message
        /// </summary>
        protected readonly AudioFormat OuterFormat = new AudioFormat(FREQ, CHANNEL_COUNT, "pcm.fixed.le", 16, 0);

        /// <summary>
        ///     Formatting audio information for an internal use
        /// </summary>
        protected readonly AudioFormat InternalFormat = new AudioFormat(FREQ, CHANNEL_COUNT, "pcm.float.le", 32, 0);

        #endregion

        #region private and protected

        /// <summary>
        ///     Media system
        /// </summary>
        protected readonly IMediaSystem MediaSystem;

        /// <summary>
        ///     Debug Log
        /// </summary>
        protected readonly IDebugLog DebugLog;

        /// <summary>
        ///     Debug Log stream
        /// </summary>
        protected readonly IDebugLogStream DbgLogStream;

        /// <summary>
        ///     List of created media nodes to be disposed
        /// </summary>
        protected readonly List<IDisposable> Nodes = new List<IDisposable>();

        #endregion

        /// <summary>
        ///     Instantiates a new instance of  <see cref="AudioClientConnect" /> class.
        /// </summary>
        /// <param name="media_system">The media system.</param>
        /// <param name="debug_log">The debug log.</param>
        protected AudioClientConnect(IMediaSystem media_system, IDebugLog debug_log)
        {
            MediaSystem = media_system;
            DebugLog = debug_log;
            // The log stream is named after the runtime type, so each derived class logs under its
            // own name. A null debug_log makes this line throw.
            DbgLogStream = DebugLog.GetStream(GetType().Name);
        }

        /// <summary>
        ///     Creates a new instance of <see cref="CreatingParams" /> class.
        /// </summary>
        /// <param name="uid">The user identifier.</param>
        /// <returns>A new instance of <see cref="CreatingParams" /> class.</returns>
        protected static CreatingParams Create(string uid)
        {
            // Example: uid "42" gives the node name "[Audio].42".
            return new CreatingParams(string.Format("[Audio].{0}", uid));
        }
        
        /// <summary>
        /// Provides the decoder node from the given media source and inner node.
        /// </summary>
        /// <param name="media_system">The media system.</param>
        /// <param name="source">The media source provider data.</param>
        /// <param name="src_fmt">The target audio format.</param>
        /// <returns>The processor node allows reading of media streams. Which is processed with a help of a codec</returns>
        protected static IStreamProcessorNode GetDecoder(IMediaSystem media_system, IMediaSource source, IAudioFormat src_fmt)
        {
            var decoder_infoes = media_system.GetItemsInfo<IMediaDecoderInfo>();
            // Takes the first registered decoder. First throws InvalidOperationException when none
            // is registered.
            var decoder_info = decoder_infoes.First();
            var decoder = media_system.CreateItem<IMediaDecoderInfo, IMediaDecoder>(decoder_info, null);
            var decoder_node = media_system.CreateDecoderNode(decoder, src_fmt, null);
            decoder_node.SetMediaSource(source);
            // Only the first stream of the source is decoded. A source with no streams makes First
            // throw.
            decoder_node.InStream = source.Streams.First();
            return decoder_node;
        }

        /// <summary>
        /// Provides the encoder node from the given media source and receivers.
        /// </summary>
        /// <param name="media_system">The media system.</param>
        /// <param name="source">The media source provider data.</param>
        /// <param name="target_fmt">The target audio format.</param>
        /// <returns>The node which provides using processing of media streams. Which is usually encoding in codecs</returns>
        protected static IStreamProcessorNode GetEncoder(IMediaSystem media_system, IMediaSource source, IAudioFormat target_fmt)
        {
            var encoder_infoes = media_system.GetItemsInfo<IMediaEncoderInfo>();
            // Takes the first registered encoder. First throws when none is registered.
            var encoder_info = encoder_infoes.First();
            var encoder = media_system.CreateItem<IMediaEncoderInfo, IMediaEncoder>(encoder_info, null);
            var encoder_node = media_system.CreateEncoderNode(encoder, target_fmt, null);
            encoder_node.SetMediaSource(source);
            // Only the first stream of the source is encoded.
            encoder_node.InStream = source.Streams.First();
            return encoder_node;
        }

        /// <summary>
        /// Provides a node which writes the media source into a RIFF/WAVE file.
        /// </summary>
        /// <param name="media_system">The media system.</param>
        /// <param name="filePath">Target location of saving file</param>
        /// <param name="source">The media source provider data.</param>
        /// <returns>The node writing the media source to a file on disk</returns>
        protected static IMediaFileWriterNode GetMediaWriter(IMediaSystem media_system, string filePath, IMediaSource source)
        {
            var fileWriterInfos = media_system.GetItemsInfo<IMediaFileWriterInfo>().ToArray();
            // The writer is chosen by its exact description text. If no writer matches, First
            // throws.
            var fileWriterInfo = fileWriterInfos.First(c => c.Description == "Microsoft RIFF/WAVE media container");
            var retval = media_system.CreateMediaFileWriterNode(fileWriterInfo, null);
            retval.SetMediaSource(source);
            // filePath is used as a format string with the current tick count as {0}. A path with
            // no placeholder is kept as it is, but a literal brace in it, for example from a uid,
            // makes Format throw FormatException.
            retval.Init(string.Format(filePath, DateTime.Now.Ticks), null);
            return retval;
        }


        #region Implementation of IDisposable

        /// <summary>
        ///     Frees all deliberately allocated resources and releases occupied memory..
        /// </summary>
        public virtual void Dispose()
        {
            // Each node is disposed in its own try, so one failing node does not stop the others.
            // Failures are only logged.
            foreach (var node in Nodes)
            {
                try
                {
                    node.Dispose();
                }
                catch (Exception ex)
                {
                    DbgLogStream.WriteException(ex, null, "Dispose");
                }
            }
            // After clearing, a second call finds nothing to dispose.
            Nodes.Clear();
        }

        #endregion
    }
}
