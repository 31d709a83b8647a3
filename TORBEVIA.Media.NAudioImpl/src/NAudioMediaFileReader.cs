/*
 * Reads an audio file through NAudio's AudioFileReader and serves it as a seekable 32-bit float
 * source whose only stream is the reader itself. Open must succeed before GetMediaSample, Position
 * or Duration are used, because all of them go through the AudioFileReader that Open creates.
 * GetMediaSample pulls chunks sized as a whole multiple of 1152 frames, timestamps them from
 * Position, and returns InvalidValue once Position reaches Duration.
 */
using System;
using System.Collections.Generic;
using TORBEVIA.Core;
using TORBEVIA.Helpers;
using NAudio.Wave;

namespace TORBEVIA.Media.NAudioImpl
{
    public class NAudioMediaFileReader : IMediaReader, IMediaSeekSource
    {
        private IMediaSystem _mediaSystem;
        private IMediaBufferCache _mediaBufferCache;
        private IDebugLogStream _debugLogStream;

        private List<IMediaStream> streams = new List<IMediaStream>();

        public NAudioMediaFileReader(IMediaSystem meSys, IDebugLog debugLog, ICreatingParams prms = null)
        {
            if (debugLog == null || meSys == null)
            {
                // Suppressing finalization before throwing keeps the finalizer, which writes to
                // the log stream, from running on an object whose fields were never set.
                GC.SuppressFinalize(this);
                throw new System.ArgumentNullException();
            }

            _mediaSystem = meSys;
            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(this.GetType().Name);

            Name = (prms != null) ? prms.RuntimeId : string.Empty;

            StreamId = string.Format("{0}.{1}", this.GetType().Name, Name);
            _debugLogStream = debugLog.GetStream(StreamId);

            // The reader is its own single stream, providing StreamId, Format and Equals for that
            // role.
            streams.Add(this);

            InstanceCounter.OnCreate();
        }

        /// <summary>
        /// The counter is static and created lazily, so every reader instance shares the one built
        /// by the first reader.
        /// </summary>
        public InstanceCounter InstanceCounter
        {
            get {
                if(_instanceCounter == null)
                    _instanceCounter = new InstanceCounter(_debugLogStream.Parent, this.GetType().Name, 10);

                return _instanceCounter;
            }
        }

        public string Url { get; private set; }

        public bool Open(string url, IAudioFormat out_steam_format)
        {
            // Url is assigned before the check, so it holds the given value even when Open returns
            // false for null or empty input.
            if(string.IsNullOrEmpty(Url = url))
                return false;

            using (var timer = _debugLogStream.CreateTimer("NAudio.MediaFile.Open"))
            {
                timer.AppendKeyVal("file", Url);
                try
                {
                    audioFileReader = new AudioFileReader(url);
                }
                catch (System.Exception ex)
                {
                    _debugLogStream.WriteException(ex);
                    if (audioFileReader != null)
                        audioFileReader.Dispose();
                    timer.AppendError(ex.Message);
                    return false;
                }

                audioFormat = new AudioFormat(
                            (uint)audioFileReader.WaveFormat.SampleRate,
                            (uint)audioFileReader.WaveFormat.Channels,
                            "pcm.float.le",
                            32,
                            0
                    );                
            }
            return true;
        }

        byte[] tmp;
        AudioFileReader audioFileReader;
        AudioFormat audioFormat;
        /// <summary>
        /// Set once a zero-byte read has been retried after Flush; while it is set, Position
        /// reports Duration, so the next GetMediaSample returns InvalidValue.
        /// </summary>
        bool flushDone = false;

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if (Position >= Duration)
                return MediaSample.InvalidValue;

            // The chunk length in frames is the smaller of what remains and a quarter second
            // rounded down to a multiple of 1152. At 44100 Hz: 44100/4 = 11025, 11025/1152 = 9,
            // and 9*1152 = 10368 frames.
            uint dataSize = (uint)Math.Min(Duration.SamplePosition - Position.SamplePosition,  (audioFormat.SamplingPeriod.Den / 4) / 1152 * 1152);

            if (dataSize == 0)
                return MediaSample.InvalidValue;

            var sampleTime = Position;
            
            // The frame count times the format's block align gives the buffer size in bytes.
            var mediaSample = new MediaSample(this, dataSize * AudioFormatHelper.BlockAlign(audioFormat), _debugLogStream.Parent, _mediaBufferCache);

            mediaSample.TimeStamp = sampleTime;

            if (tmp == null || tmp.Length < mediaSample.Buffer.DataSize)
                tmp = new byte[mediaSample.Buffer.DataSize];

            var readed = audioFileReader.Read(tmp, 0, mediaSample.Buffer.DataSize);
            // A short nonzero read is kept as it is. Only a zero-byte read triggers the single
            // Flush and retry, and a second empty read disposes the sample and yields
            // InvalidValue.
            if(readed != mediaSample.Buffer.DataSize)
            {
                if(readed == 0)
                {
                    if(!flushDone)
                    {
                        audioFileReader.Flush();
                        readed = audioFileReader.Read(tmp, 0, mediaSample.Buffer.DataSize);
                        flushDone = true;
                    }

                    if(readed == 0)
                    {
                        mediaSample.Dispose();
                        mediaSample = MediaSample.InvalidValue;
                    }
                }
                
            }

            if (mediaSample != MediaSample.InvalidValue)
            {
                mediaSample.Buffer.SetData(tmp, readed);

                // Duration counts the frames actually read, so a short last chunk gets a shorter
                // duration than it was sized for.
                mediaSample.Duration = new MediaTime( ((long)readed / audioFileReader.BlockAlign) , audioFormat.SamplingPeriod);

                
            }

            return mediaSample;
        }

        IEnumerable<IMediaStream> IMediaSource.Streams
        {
            get
            {
                return streams;
            }
        }

        public string StreamId { get; private set;}

        public IMediaFormat Format
        {
            get
            {
                return audioFormat;
            }
        }

        public bool Equals(IMediaStream other)
        {
            return MediaStream.InternalEquals(this, other);
        }

        public MediaTime Position
        {
            get
            {
                if (flushDone)
                {
                    return Duration;
                }

                var pos = audioFileReader.Position;
                return new MediaTime(pos / audioFileReader.BlockAlign, audioFormat.SamplingPeriod);
            }

            set
            {
                flushDone = false;
                double Second = value.Seconds;
                uint averageBytesPerSecond = AudioFormatHelper.AverageBytesPerSecond(audioFormat);
                // The target byte offset is seconds times average bytes per second. For MP3 it is
                // rounded down to a whole 1152-frame block; with a block align of 8 bytes the step
                // is 9216 bytes.
                long seekGoal = (long)(Second * averageBytesPerSecond);
                if (Url.EndsWith(".mp3", System.StringComparison.OrdinalIgnoreCase))
                {
                    long blockSize = 1152 * AudioFormatHelper.BlockAlign(audioFormat);
                    seekGoal = (seekGoal / blockSize) * blockSize;
                }

                audioFileReader.Seek(seekGoal, System.IO.SeekOrigin.Begin);

                // If the reader lands past the target, the seek is redone 0.2 seconds earlier,
                // clamped at zero, without the MP3 rounding; 1.1 s becomes 0.9 s, and 0.1 s
                // becomes 0.
                if (audioFileReader.Position > seekGoal)
                {
                    Second -= 0.2;

                    if (Second < 0)
                        Second = 0;

                    seekGoal = (long)(Second * averageBytesPerSecond);
                    _debugLogStream.Write(LogLevelEnum.Warning, string.Format("Correction: -0.2 sec. Result: {0} sec", Second), "Set Position");
                    audioFileReader.Seek(seekGoal, System.IO.SeekOrigin.Begin);
                }
            }
        }

        public MediaTime Duration
        {
            get
            {
                // The length in bytes divided by block align gives the total frame count.
                return new MediaTime( (audioFileReader.Length / audioFileReader.BlockAlign), audioFormat.SamplingPeriod);
            }
        }

        public void Dispose()
        {
            // A second call does nothing, so the instance counter is told of the disposal only
            // once.
            if(!_isDisposed)
            {
                _isDisposed = true;

                if (audioFileReader != null)
                {
                    audioFileReader.Dispose();
                    audioFileReader = null;

                    _debugLogStream.Write(LogLevelEnum.Info, string.Format("NAudio.MediaFile.Close file={0}", Url), "Dispose");
                }

                if(_mediaBufferCache != null)
                {
                    _mediaBufferCache.Dispose();
                    _mediaBufferCache = null;
                }
                
                InstanceCounter.OnDispose();
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Runs only for readers that were never disposed, because Dispose suppresses finalization;
        /// it disposes the reader and then logs a warning.
        /// </summary>
        ~NAudioMediaFileReader()
        {
            if(!_isDisposed)
                this.Dispose();

            _debugLogStream.Write(LogLevelEnum.Warning, string.Format("{0} was not disposed!", this.StreamId), "Finalize");
        }

        public IMediaSeek GetSeeker()
        {
            return this;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(_toStringVal))
                return _toStringVal = string.Format("{0}.{1}", this.GetType().Name, Name).TrimEnd('.');
            else
                return _toStringVal;
        }

        #region private members
        private static InstanceCounter _instanceCounter; 
        private string _toStringVal;
        private bool _isDisposed = false;
        #endregion
    }
}
