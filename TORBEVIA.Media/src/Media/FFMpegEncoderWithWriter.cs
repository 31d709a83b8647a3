/*
 * Combines an FFmpeg audio encoder and a file writer into one writer node. The constructor finds
 * both in the media system, wraps the encoder as a stream processor and makes it the writer's
 * source. Samples therefore flow from the upstream source given to SetMediaSource, through the
 * encoder, into the writer. Control, source and seek calls are forwarded to the inner writer, and
 * its state changes are re-raised with this object as sender.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    internal class FFMpegEncoderWithWriter : IMediaFileWriterNode
    {
        public event EventHandler<MediaTransportState> StateChanged;

        private IMediaSystem _mediaSystem;

        private IStreamProcessorNode _encoderNode;
        private IMediaFileWriterNode _writerNode;

        string _toStringVal = null;
        private bool _isDisposed = false;

        public FFMpegEncoderWithWriter(IMediaSystem mediaSystem, IDebugLog debugLog, IAudioFormat targetFormat, string targetExt, ICreatingParams prms)
        {
            // Only mediaSystem, debugLog and targetExt are checked; prms may be null, in which
            // case Name becomes empty.
            if (null == (_mediaSystem = mediaSystem) || null == debugLog || string.IsNullOrEmpty(targetExt))
            {
                throw new ArgumentNullException();
            }

            Name = prms != null ? prms.RuntimeId : string.Empty;

            // создаем кодер
            var encoderInfo = _mediaSystem.GetItemsInfo<IMediaEncoderInfo>().First(o => string.Equals(o.Id, "EncoderAudioFfmpeg", StringComparison.CurrentCultureIgnoreCase));     // ищем кодер по идентификатору
            // First above throws InvalidOperationException when no encoder with that id is
            // registered; one that CreateItem cannot build yields null and is reported as
            // KeyNotFoundException.
            var encoder = _mediaSystem.CreateItem<IMediaEncoderInfo, IMediaEncoder>(encoderInfo, prms);
            if (null == encoder)
            {
                throw new KeyNotFoundException("Could not create IMediaEncoder for IMediaEncoderInfo.");
            }

            // оборачиваем кодер для использования в Writer'е
            _encoderNode = new StreamProcessorNode(encoder, debugLog, targetFormat);

            // создаем writer
            IMediaFileWriterInfo writerInfo = null;
            // Takes the first writer whose extension matches targetExt, ignoring case, and that
            // lists a format with the same FormatType and Encoding as targetFormat. The inner
            // break leaves the format loop and the outer one ends the search. If nothing matches,
            // writerInfo stays null and is passed on as is.
            foreach (var info in _mediaSystem.GetItemsInfo<IMediaFileWriterInfo>())
            {
                if (string.Equals(info.FileInfo.Extension, targetExt, StringComparison.CurrentCultureIgnoreCase))
                {
                    foreach (var format in info.Formats)
                    {
                        if (format.FormatType == targetFormat.FormatType && format.Encoding == targetFormat.Encoding)
                        {
                            writerInfo = info;
                            break;
                        }
                    }

                    if (null != writerInfo)
                    {
                        break;
                    }
                }
            }

            // создаем и настраиваем ноду
            _writerNode = _mediaSystem.CreateMediaFileWriterNode(writerInfo, prms);
            _writerNode.SetMediaSource(_encoderNode);
            // Relays the inner writer's state events with this wrapper as sender, reading the
            // handler into a local before the null check.
            _writerNode.StateChanged += (s, e) => { var handler = StateChanged; if (null != handler) handler(this, e); };
        }

        #region IMediaFileWriterControl

        public bool Init(string url, System.Collections.Generic.IEnumerable<IMediaStream> streams)
        {
            return _writerNode.Init(url, streams);
        }

        public bool Init(Stream outStream, System.Collections.Generic.IEnumerable<IMediaStream> streams)
        {
            return _writerNode.Init(outStream, streams);
        }

        public bool Start()
        {
            return _writerNode.Start();
        }

        public void Stop()
        {
            _writerNode.Stop();
        }

        #endregion // IMediaFileWriterControl

        #region IMediaSource

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            return _writerNode.GetMediaSample(context);
        }

        public System.Collections.Generic.IEnumerable<IMediaStream> Streams
        {
            get
            {
                return _writerNode.Streams;
            }
        }

        public IMediaSeek GetSeeker()
        {
            return _writerNode.GetSeeker();
        }

        #endregion // IMediaSource

        #region IMediaSink

        /// <summary>
        /// Wires the upstream source into the encoder, not the writer, which already reads from the
        /// encoder; First throws if the source has no audio stream.
        /// </summary>
        public void SetMediaSource(IMediaSource source)
        {
            var firstAudioStream = source.Streams.First(o => o.Format.FormatType == EMediaFormatType.Audio);     // первый аудиопоток

            _encoderNode.SetMediaSource(source);            // to our node
            // The encoder is told which stream to take, the first audio stream found above.
            _encoderNode.InStream = firstAudioStream;       // вынужденная мера (по хорошему необходимо стандартизировать все так, что было и не нужно)
        }

        /// <summary>
        /// Returns what the writer reads from, which the constructor set to the encoder node, not
        /// the source given to SetMediaSource.
        /// </summary>
        public IMediaSource GetMediaSource()
        {
            return _writerNode.GetMediaSource();
        }

        public void Reset()
        {
            _writerNode.Reset();
        }
        #endregion // IMediaSink

        #region IMediaProcessor
		/// <summary>
		/// Uses the runtime type name, so a subclass reports its own name.
		/// </summary>
		public string Id
        {
            get { return GetType().Name; }
        }
        #endregion //IMediaProcessor

        #region IName
		public string Name
        {
            get;
            private set;
        }
        #endregion // IName

        #region object overrides
		/// <summary>
		/// Built on the first call and cached; TrimEnd drops the separator when Name is empty,
		/// giving "FFMpegEncoderWithWriter" rather than "FFMpegEncoderWithWriter.".
		/// </summary>
		public override string ToString()
        {
            if (string.IsNullOrEmpty(_toStringVal))
            {
                _toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');
            }

            return _toStringVal;
        }
        #endregion // object overrides

        #region IDisposable
		/// <summary>
		/// A second call returns at once; the writer is disposed before the encoder that feeds it.
		/// </summary>
		public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            if (null != _writerNode)
            {
                _writerNode.Dispose();
            }

            if (null != _encoderNode)
            {
                _encoderNode.Dispose();
            }
        }
        #endregion // IDisposable
	}
}
