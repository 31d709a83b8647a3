/*
 * Pulls audio samples for one input of the multi-mixer. SetMediaSource routes a given source
 * through the injected pack node, and each GetSample call replaces CurrentSample with the next
 * audio sample read from that node. One MediaSampleContext carries the fixed sample duration to
 * every read, and _syncObj serialises wiring, reads and disposal.
 */
using System;
using TORBEVIA.Core;
using System.Linq;

namespace TORBEVIA.Media
{
    class MultiMixerSink : IMediaSink
    {
        readonly object _syncObj = new object();
        readonly MediaSampleContext _context;
        readonly IAudioFormat        _correctFormat;
        readonly IAudioPackNode _packNode;

        IMediaSource _mediaSource;
        string _toStringVal;

        public MediaSample CurrentSample { get; private set; }

        IMediaSource MediaSource
        {
            get { IMediaSource r; using (new DbgLock(_syncObj)) r = _mediaSource; return r; }
            set { using (new DbgLock(_syncObj)) _mediaSource = value; }
        }

        public MultiMixerSink(string id, MediaTime sampleDuration, IAudioFormat correctFormat, IAudioPackNode packNode, ICreatingParams prms = null)
        {
            Id              = id;
            _context        = new MediaSampleContext { AudioSampleDuration = sampleDuration };
            _correctFormat  = correctFormat;
            _packNode       = packNode;
            Name            = (prms != null) ? prms.RuntimeId : id;
        }

        public string Id { get; private set; }
        
        public void SetMediaSource(IMediaSource source)
        {
            // Only the first stream is checked: a source whose first stream format differs from
            // the mixer format is rejected, and First throws when the source has no streams.
            if (source.Streams.First().Format.Equals(_correctFormat) == false)
            {
                throw new NotSupportedException("Source format not supported.");
            }

            using (new DbgLock(_syncObj))
            {
                _packNode.SetMediaSource(source);
                // From here on, reads go to the pack node rather than straight to the given
                // source.
                MediaSource = _packNode;
            }
        }

        public IMediaSource GetMediaSource()
        {
            return MediaSource;
        }

        public void Reset() { _packNode.Reset(); }

        public void GetSample()
        {
            using (new DbgLock(_syncObj))
            {
                // Сначала освобождаем, после - получаем новый сэмпл
                var cs = CurrentSample;
                // The previous sample is disposed before the next read, so a caller must not keep
                // CurrentSample across GetSample calls.
                if (cs.IsValid())
                {
                    CurrentSample.Dispose();
                }
                if (MediaSource == null)
                {
                    return;
                }
                CurrentSample = MediaSource.GetMediaSample(_context);
                // Non-audio samples are disposed and skipped; the loop stops at the first audio
                // sample or the first invalid one.
                while (CurrentSample.IsValid() && CurrentSample.Stream.Format.FormatType != EMediaFormatType.Audio)
                {
                    CurrentSample.Dispose();
                    CurrentSample = MediaSource.GetMediaSample(_context);
                }
            }
        }

        public string Name { get; private set; }

        public void Dispose()
        {
            using (new DbgLock(_syncObj))
            {
                // The pack node is detached from its upstream source before it is disposed.
                if (_mediaSource != null)
                {
                    ((IAudioPackNode)_mediaSource).SetMediaSource(null);
                    _mediaSource.Dispose();
                }

                if (CurrentSample.IsValid())
                    CurrentSample.Dispose();
            }
        }

        /// <summary>
        /// Переопределение метода ToString(), для отладки
        /// </summary>
        /// <returns>Строковое представление данного объекта</returns>
        public override string ToString()
        {
            // Caches the text on first use; TrimEnd drops the dot when Name is empty, so
            // "MultiMixerSink." becomes "MultiMixerSink".
            if (string.IsNullOrEmpty(_toStringVal))
                return _toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');
            return _toStringVal;
        }
    }
}
