/*
 * Writes audio samples to WAV files in dated folders and starts a new file at time boundaries.
 * Init finds the first audio stream and chains a sample pusher into a 16-bit PCM encoder and a
 * file writer, and WriteSample pushes each sample through that chain. Start opens a file unless
 * one is open, while Stop only sets a deadline _minMin minutes ahead; the next WriteSample at or
 * after that deadline closes the file. While started, a sample at or after _nextSeparator closes
 * the file and opens the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using NetHelpers.Unix;

namespace TORBEVIA.Media
{
    public class WavFileWriter : IDisposable
    {
        private readonly IMediaSystem _mediaSystem;
        private readonly string _folderToWrite;
        private readonly string _folderFormat;
        private readonly string _fileFormat;
        /// <summary>
        /// When true, file names end in ".wav.tmp" instead of ".wav".
        /// </summary>
        private readonly bool _useTmpFile;

        private IMediaFileWriterNode _writer;
        private IStreamProcessorNode _encoderNode;
        private MediaProcessorNodePusher _pusher;
        
        private readonly double _maxMin;
        private readonly double _minMin;
        private bool _isDisposed;
        
        
        public MediaTransportState TransportState { get; private set; }

        public string LastFileName { get; private set; }

        /// <summary>
        /// Time the current file is named after; _nextSeparator is when the next file starts, and
        /// _stopSeparator is a pending stop deadline, MaxValue when none.
        /// </summary>
        private DateTime _fileCreated = DateTime.MinValue;
        private DateTime _nextSeparator = DateTime.MinValue;
        private DateTime _stopSeparator = DateTime.MaxValue;

        public WavFileWriter(
            IMediaSystem media_system, 
            string folder_to_write,
            string folder_format = "yyyy-MM-dd",
            string file_format = "HH-mm-ss-fff",
            bool use_tmp_file = true,
            double max_min = 10.0,
            double min_min = 1.0
         )
        {
            TransportState = MediaTransportState.Stopped;
            _mediaSystem = media_system;
            _folderToWrite = folder_to_write;
            _folderFormat = folder_format;
            _fileFormat = file_format;
            _useTmpFile = use_tmp_file;
            _maxMin = max_min;
            _minMin = min_min;
        }

        public void Init(IEnumerable<IMediaStream> streams, ICreatingParams creating_params = null)
        {
            // Throws if no stream has an audio format; Init must run before Start or WriteSample,
            // which use the writer, encoder and pusher it creates.
            var media_stream = streams.First(m => m.Format is AudioFormat);
            var src_format = (AudioFormat) media_stream.Format;
            // The encoded format keeps the source's sampling period, channels and bit rate but
            // stores 16-bit little-endian fixed-point PCM.
            var enc_format = new AudioFormat(
                src_format.SamplingPeriod, 
                src_format.Channels, 
                "pcm.fixed.le", 
                16, 
                src_format.BitRate );

            _encoderNode = GetEncoder(enc_format);

            _writer = _mediaSystem.CreateWriterNode(null, null, null, creating_params);

            // Data path: the pusher's source feeds the encoder, whose output feeds the writer.
            _pusher = new MediaProcessorNodePusher(_writer, streams);
            _encoderNode.SetMediaSource(_pusher.MediaSource);
            _writer.SetMediaSource(_encoderNode);
            _encoderNode.InStream = media_stream;
        }

        public void WriteSample(MediaSample sample)
        {
            var now = DateTime.Now;

            // Once the stop deadline passes, the file is closed and this sample is dropped;
            // clearing _nextSeparator makes the next Start name its file after its own start time.
            if (_stopSeparator <= now)
            {
                InternalStop();
                _nextSeparator = DateTime.MinValue;
                return;
            }
    
            // The sample returned by the chain is disposed here; the input sample is not.
            var wrote_sample = _pusher.PushSample(sample);
            if (wrote_sample.IsValid())
            {
                wrote_sample.Dispose();
            }

            //Если время сохранения в файл, сохраняем
            if (TransportState == MediaTransportState.Started && _nextSeparator <= now)
            {
                // Restart closes the current file and opens one named after the boundary just
                // reached.
                Restart();
            }
        }

        public void Start()
        {
            // Only the first Start after creation or after a deadline stop takes the current time;
            // otherwise the pending boundary is kept.
            if (_nextSeparator == DateTime.MinValue)
            {
                _nextSeparator = DateTime.Now;
            }
            InternalStart();
    
            // Cancels a pending Stop, so Stop followed by Start within _minMin minutes keeps
            // writing to the same file.
            _stopSeparator = DateTime.MaxValue;
        }

        public void Stop()
        {
            // Does not stop at once: the file stays open until a WriteSample sees this deadline,
            // so without further samples it is not closed here.
            _stopSeparator = DateTime.Now.AddMinutes(_minMin);
        }

        private void InternalStart()
        {
            if (TransportState == MediaTransportState.Started)
                return;

            // A non-empty LastFileName means a file is still open; InternalStop clears it.
            if (!string.IsNullOrEmpty(LastFileName))
                return;

            TransportState = MediaTransportState.Started;
            LastFileName = CreateFilePath();

            _writer.Init(LastFileName, _encoderNode.Streams);
            _writer.Start();
        }
        private void InternalStop()
        {
            if (TransportState == MediaTransportState.Stopped)
                return;

            TransportState = MediaTransportState.Stopped;

            _writer.Stop();

            //Что бы что то писадть в файл надо что бы LastFileName был null
            LastFileName = null;

            _fileCreated = DateTime.MinValue;
        }

        private void Restart()
        {
            InternalStop();
            InternalStart();
        }

        private IStreamProcessorNode GetEncoder(AudioFormat target_fmt)
        {
            var encInfo = _mediaSystem.GetItemsInfo<IMediaEncoderInfo>();
            var encFirst = encInfo.First();
            // Uses the first encoder the media system lists.
            var enc = _mediaSystem.CreateItem<IMediaEncoderInfo, IMediaEncoder>(encFirst, null);
            var encNode = _mediaSystem.CreateEncoderNode(enc, target_fmt, null);
            return encNode;
        }

        private string CreateFilePath()
        {
            // The file is named after the scheduled boundary, not after the moment it is opened.
            _fileCreated = _nextSeparator;

            // The next boundary comes from rounding up with spans of _maxMin and _minMin minutes.
            _nextSeparator = _fileCreated.RoundUp(TimeSpan.FromMinutes(_maxMin), TimeSpan.FromMinutes(_minMin));

            var folder = _fileCreated.ToString(_folderFormat);
            folder = Path.Combine(_folderToWrite, folder);

            var file = _fileCreated.ToString(_fileFormat);
            file += ".wav";

            if (_useTmpFile)
            {
                file += ".tmp";
            }
            
            // With the defaults the result has the form root/<date by folder format>/<time by file
            // format>.wav.tmp.
            return Path.Combine(folder, file);
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            // The writer is stopped before the using block disposes it.
            using (_writer)
            {
                InternalStop();
            }
        }
    }
}
