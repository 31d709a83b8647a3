/*
 * Reduces a float PCM source to a fixed number of pixels for a signalogram: each output frame
 * holds, per channel, the peak absolute value of the source frames one pixel covers.
 * SetMediaSource must run once first; it reads the channel count and source length, derives a
 * per-pixel sampling period so PixelSize pixels span the whole source, and seeks to FromPixel.
 * GetMediaSample then pulls source samples until FromPixel + NumPixels is reached, keeping a
 * partly read sample and its offset between calls. The Position setter reseeks the source and
 * drops that buffered sample, both under _syncObject.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.ComponentModel.Composition;
using TORBEVIA.Core;


namespace TORBEVIA.Media
{
    public class AudioSigScalerNode : IAudioSigScalerNode, IMediaProcessor, IMediaSource, IMediaSink, IName, IDisposable, IMediaSeek
    {
        const int _defPixelSize = 50;
        /// <summary>
        /// MediaSourceException
        /// </summary>
        protected const string _mediaSourceException = "IMediaSource can not be a null. Please set media source";
        IMediaSystem _mediaSystem;
        IMediaBufferCache _mediaBufferCache;
        public readonly SignalogramScaleInfo ScaleInfo;

        IMediaStream _curentMediaStream;
        Fractional _currentRate; //дискретность времени в sec/pixel
        uint _channelsCount;

        /// <summary>
        /// Next pixel to emit; _pixelEnd is the exclusive end, so FromPixel 100 with NumPixels 300
        /// emits pixels 100 to 399.
        /// </summary>
        int _pixelIndex;
        int _pixelEnd;

        /// <summary>
        /// Source frame reached so far, compared against each pixel's end frame in GetMediaSample;
        /// _srcDuration is the source length in frames.
        /// </summary>
        long _smplIndex;
        long _srcDuration;

        /// <summary>
        /// Frames already consumed from _srcSample, the source sample kept across calls when a
        /// pixel boundary falls inside it.
        /// </summary>
        long _srcSampleOffset;
        MediaSample _srcSample;
        IDebugLogStream _debugLogStream;
        IMediaSource _mediaSource;

        MediaTime _duration;

        string _toStringVal;
        bool _isDisposed;
        object _syncObject = new object();

        public AudioSigScalerNode(SignalogramScaleInfo info, IDebugLog debugLog, IMediaSystem meSys, ICreatingParams prms = null)
        {
            if ((ScaleInfo = info) == null)
            {
                throw new ArgumentNullException();
            }

            if (debugLog == null)
            {
                throw new ArgumentNullException();
            }

            if (meSys == null)
            {
                throw new ArgumentNullException();
            }

            this.Name = prms != null ? prms.RuntimeId : string.Empty;
            _mediaSystem = meSys;
            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(this.GetType().Name);
            _debugLogStream = debugLog.GetStream(string.Format("{0}.{1}", this.GetType().Name, this.Name));

            _pixelIndex = (int)info.FromPixel;
            _pixelEnd = (int)(info.FromPixel + info.NumPixels);
        }

        #region IMediaSource
        /// <summary>
        /// SetMediaSource
        /// </summary>
        /// <param name="source">source</param>
        public void SetMediaSource(IMediaSource source)
        {
            if (_mediaSource != null)
            {
                throw new ArgumentException("Media Source is allready installed");
            }

            if ((_mediaSource = source) == null)
                throw new ArgumentNullException(_mediaSourceException);
            
            // The seeker is required because the source length and sampling period come from its
            // Duration.
            IMediaSeek mediaSeek = _mediaSource.GetSeeker();
            if (mediaSeek == null)
                throw new NotSupportedException();

            // Only the first stream is used, and it must be little-endian float PCM because PeakOf
            // reads the buffer as 4-byte floats.
            IMediaStream curStream = _mediaSource.Streams.First();// take first stream
            IAudioFormat af = curStream.Format as IAudioFormat;
            if (af == null || af.Encoding != "pcm.float.le")
                throw new NotSupportedException();
            
            _channelsCount = af.Channels;
            _srcDuration = mediaSeek.Duration.SamplePosition;

            // The source sampling period is scaled by frame count over PixelSize: for example,
            // 160000 frames at 1/16000 s with PixelSize 1000 give 160000/16000000, reduced to
            // 1/100 s per pixel.
            _currentRate = mediaSeek.Duration.SamplingPeriod;
            _currentRate.ScaleNumerator((uint)_srcDuration);
            _currentRate.ScaleDenominator((uint)ScaleInfo.PixelSize);
            _currentRate.Reduce();

            _duration = new MediaTime(ScaleInfo.PixelSize, _currentRate);

            _curentMediaStream = new MediaStream(Id, new AudioFormat(_currentRate, _channelsCount, "pcm.float.le", 32, 0));

            // At pixel 0 the source is left at its current position and _smplIndex stays 0.
            if (ScaleInfo.FromPixel == 0)
                return;

            // For example, FromPixel 250 of PixelSize 1000 over 160000 frames gives _smplIndex
            // 40000, and the source is seeked there in its own sampling period.
            double posInRelation = (double)ScaleInfo.FromPixel / ScaleInfo.PixelSize;
            _smplIndex = (long)(posInRelation * _srcDuration);

            using (new DbgLock(_syncObject))
            {
                mediaSeek.Position = new MediaTime(_smplIndex, af.SamplingPeriod);
            }
        }

        /// <summary>
        /// Return MediaSource
        /// </summary>
        public IMediaSource GetMediaSource()
        {
            return _mediaSource;
        }
        #endregion

        #region IMediaSources
        public IEnumerable<IMediaStream> Streams
        {
            get
            {
                if (_curentMediaStream == null)
                {
                    throw new Exception("CurentMediaStream was not created");
                }

                return new[] { _curentMediaStream };
            }
        }

        /// <summary>
        /// Position
        /// </summary>
        public MediaTime Position
        {
            get
            {
                return new MediaTime(_pixelIndex, _currentRate);
            }

            set
            {
                MediaTime val = value;
                if (val.SamplingPeriod != _currentRate)
                {
                    // A time given in another rate is converted to pixel periods before it is
                    // compared with Duration.
                    val.ChangeSampleDuration(_currentRate, Fractional.RoundType.LE);
                }

                if (val > _duration)
                    val = _duration;
                
                // Fraction of the whole length, later turned back into a pixel index; for example,
                // 250 of 1000 pixel periods gives 0.25 and pixel 250.
                double relation = (double)val.SamplePosition / _duration.SamplePosition;
                IMediaSeek mediaSeek;
                using (new DbgLock(_syncObject))
                {
                    mediaSeek = _mediaSource.GetSeeker();
                    mediaSeek.Position = val;

                    _pixelIndex = (int)(relation * ScaleInfo.PixelSize);
                    // The buffered source sample belongs to the old position, so it is released
                    // and the next read fetches fresh data from the source.
                    if (_srcSample.IsValid())
                        _srcSample.Dispose();
                    _srcSample = MediaSample.InvalidValue;
                    _srcSampleOffset = 0;
                }
            }
        }

        /// <summary>
        /// Duration
        /// </summary>
        public MediaTime Duration
        {
            get
            {
                return _duration;
            }
        }
        #endregion
        /// <summary> Gives the next pixels of the request (up to 50 a sample): for each pixel and channel the
        /// peak of the source frames that the pixel covers. </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if (_mediaSource == null)
                throw new Exception(_mediaSourceException);
            using (new DbgLock(_syncObject))
            {
                // At most 50 pixels per call, fewer near the end: index 380 with end 400 gives 20;
                // with none left, InvalidValue is returned.
                int count = Math.Min(_defPixelSize, _pixelEnd - _pixelIndex);
                if (count <= 0)
                    return MediaSample.InvalidValue;
                int channels = (int)_channelsCount;
                // Starts at zero, so a pixel whose frames are all silent reports 0.
                var peaks = new float[count * channels];
                int done = 0;
                bool ended = false, took = false;
                for (; done < count && !ended; done++)
                {
                    // took records whether the current pixel received any frame; it is used after
                    // the loop to drop an empty last pixel.
                    took = false;
                    // Exclusive source frame bound of this pixel, computed in long arithmetic;
                    // with 160000 frames and PixelSize 1000, pixel 0 ends at frame 160.
                    long end = (_pixelIndex + done + 1L) * _srcDuration / ScaleInfo.PixelSize;
                    while (_smplIndex < end)
                    {
                        // Frames in the held sample are 4 bytes per float times channels; having
                        // no sample counts as 0 frames, so the first pass fetches one.
                        long frames = _srcSample.IsValid() ? _srcSample.Buffer.DataSize / (4 * channels) : 0;
                        if (_srcSampleOffset >= frames)
                        {
                            if (_srcSample.IsValid())
                                _srcSample.Dispose();
                            _srcSample = _mediaSource.GetMediaSample(context);
                            _srcSampleOffset = 0;
                            // An invalid sample means the source has ended; the partly filled
                            // pixel is kept only if it took frames.
                            if (!_srcSample.IsValid())
                            {
                                ended = true;
                                break;
                            }
                            continue;
                        }
                        // Takes the smaller of the frames this pixel still needs and the frames
                        // left in the held sample, so one pixel may span several source samples.
                        long take = Math.Min(end - _smplIndex, frames - _srcSampleOffset);
                        PeakOf(_srcSample.Buffer.Data, _srcSampleOffset, take, channels, peaks, done * channels);
                        _srcSampleOffset += take;
                        _smplIndex += take;
                        took = true;
                    }
                }
                // The for loop's increment counts the pixel in progress even when the source
                // ended; if that pixel got no frames, it is removed again.
                if (ended && !took)
                    done--;
                if (done <= 0)
                    return MediaSample.InvalidValue;

                // Timestamp is the first pixel of this batch and Duration is its pixel count, both
                // in the per-pixel rate.
                var sample = new MediaSample(_curentMediaStream, (uint)(done * channels * sizeof(float)), _debugLogStream.Parent, _mediaBufferCache)
                {
                    TimeStamp = new MediaTime(_pixelIndex, _currentRate),
                    Duration = new MediaTime(done, _currentRate)
                };
                System.Runtime.InteropServices.Marshal.Copy(peaks, 0, sample.Buffer.Data, done * channels);
                _pixelIndex += done;
                return sample;
            }
        }

        /// <summary>
        /// Raises peaks[at + c] to the largest absolute value of channel c over the given number of
        /// interleaved frames starting at frame from; with 2 channels and from 3, reading starts at
        /// the 7th float.
        /// </summary>
        private static unsafe void PeakOf(IntPtr data, long from, long frames, int channels, float[] peaks, int at)
        {
            var p = (float*)data + from * channels;
            for (long i = 0; i < frames; i++)
                for (int c = 0; c < channels; c++, p++)
                {
                    var v = Math.Abs(*p);
                    if (v > peaks[at + c])
                        peaks[at + c] = v;
                }
        }

        /// <summary>
        /// Always throws; repositioning is done through Position.
        /// </summary>
        public void Reset()
        {
            throw new NotSupportedException();
        }

        public IMediaSeek GetSeeker()
        {
            if (_mediaSource == null)
            {
                throw new Exception(_mediaSourceException);
            }

            if (_mediaSource.GetSeeker() == null)
            {
                return null;
            }

            return this;
        }

        public string Name
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return _toStringVal =
                string.IsNullOrEmpty(_toStringVal) ? string.Format("{0}.{1}", this.GetType().Name, this.Name).TrimEnd('.') : _toStringVal;
        }

        public string Id
        {
            get { return "AudioSigScalerNodeID"; }
        }

        #region IDisposable
        /// <summary>
        /// Releases the held source sample under the lock, then the source given to SetMediaSource,
        /// which this node treats as its own, then its buffer cache; repeat calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed) { return; }
            _isDisposed = true;
            using (new DbgLock(_syncObject))
            {
                if (_srcSample.IsValid())
                {
                    _srcSample.Dispose();
                }
            }

            if (_mediaSource != null)
            {
                _mediaSource.Dispose();
            }

            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
        }
        #endregion
    }
}
