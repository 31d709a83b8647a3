/*
 * Base for sample format converters that work between a fixed pair of formats, each given only as
 * an encoding and a bit depth. Init must run first: it checks the input stream, picks or checks
 * the output format, and either creates a new result stream or reuses the input stream when no
 * conversion is needed. ProcessMediaSample then converts samples that belong to the input stream.
 * It sizes the output buffer by the bit-depth ratio, takes that buffer from a per-instance cache
 * and hands the work to the derived class's abstract overload. Dispose releases the cache.
 */
using System;
using TORBEVIA.Core;

namespace TORBEVIA.Media.Encoders
{
    /// <summary>
    /// The base class for decoders
    /// </summary>
    abstract class MediaEncoderBase : IStreamProcessor
    {
        private IMediaSystem _mediaSystem;
        private IMediaBufferCache _mediaBufferCache;
        private IDebugLogStream _debugLogStream;
        /// <summary>
        /// The format the input must have; _resultShortFmt is the format this converter produces.
        /// </summary>
        private ShortFormat _targetShortFmt;
        private ShortFormat _resultShortFmt;

        /// <summary>
        /// Both stay null until Init succeeds; when they refer to the same stream, samples pass
        /// through unconverted.
        /// </summary>
        private IMediaStream _targetStream;
        private IMediaStream _resultStream;

        /// <summary>
        /// Process the media sample. Usually called from ProcessMediaSample method.
        /// </summary>
        /// <param name="srcSample"></param>
        /// <param name="dstSample"></param>
        protected abstract void ProcessMediaSample(MediaSample srcSample, ref MediaSample dstSample);

        /// <summary>
        /// The base decoder constructor
        /// </summary>
        /// <param name="meSys"></param>
        /// <param name="debugLog"></param>
        /// <param name="targetSupFormat"></param>
        /// <param name="resultSupFormat"></param>
        protected MediaEncoderBase(IMediaSystem meSys, IDebugLog debugLog, ShortFormat targetSupFormat, ShortFormat resultSupFormat)
        {
            if (meSys == null)
            {
                throw new ArgumentNullException("IMediaSystem");
            }
            if (debugLog == null)
            {
                throw new ArgumentNullException("debugLog");
            }
            // A format equal to ShortFormat.InvalidValue (null encoding and zero bits) is rejected
            // here.
            if (!targetSupFormat.IsValid() || !resultSupFormat.IsValid())
            {
                throw new ArgumentException("targetSupFormat, resultSupFormat");
            }

            _mediaSystem = meSys;
            // Each converter owns its own buffer cache, named after the concrete type; Dispose
            // releases it.
            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(this.GetType().Name);
            _targetShortFmt = targetSupFormat;
            _resultShortFmt = resultSupFormat;
            _debugLogStream = debugLog.GetStream(this.GetType().Name);
        }

        /// <summary>
        /// The result format of this decoder
        /// </summary>
        public IMediaFormat TargetFormat
        {
            get {
                if (_resultStream != null)
                {
                    return _resultStream.Format;
                }
                return null;
            }
        }

        /// <summary>
        /// Init this decoder with some specific
        /// </summary>
        /// <param name="in_stream"></param>
        /// <param name="out_stream_format"></param>
        /// <returns></returns>
        public IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format)
        {
            if (in_stream == null)
            {
                _debugLogStream.Write(LogLevelEnum.Error, "Params: [IMediaStream] in_stream can not be a null!");
                return null;
            }
            if (in_stream.Format.FormatType != EMediaFormatType.Audio)
            {
                _debugLogStream.Write(LogLevelEnum.Error, "Params: [IMediaStream] in_stream is not audio stream!");
                return null;
            }

            IAudioFormat fmt = (IAudioFormat)in_stream.Format;
            // Input is accepted in either the source format or the already converted result
            // format; the latter can end in the pass-through branch below when the formats compare
            // equal.
            if (!CompareFormat(fmt, _targetShortFmt) && !CompareFormat(fmt, _resultShortFmt))
            {
                _debugLogStream.Write(LogLevelEnum.Error, "[IMediaStream] in_stream has not supported format!");
                return null;
            }


            if (out_stream_format == null)
            {
                _debugLogStream.Write(LogLevelEnum.Debug, "Params: [IMediaFormat] out_stream_format is not set. Create default AudioFormat");
                // The default output keeps the input's sampling period and channel count, takes
                // encoding and bit depth from the result format, and has a zero bit rate.
                out_stream_format = new AudioFormat(fmt.SamplingPeriod, fmt.Channels,
                                                    _resultShortFmt.Encoding,
                                                    (uint)_resultShortFmt.BitsPerSample, 0ul);
            }
            if (out_stream_format.FormatType != EMediaFormatType.Audio)
            {
                _debugLogStream.Write(LogLevelEnum.Error, "Params: [IMediaFormat] out_stream_format is not audio format!");
                return null;
            }

            IAudioFormat ofmt = (IAudioFormat)out_stream_format;
            if (!CompareFormat(ofmt, _resultShortFmt))
            {
                _debugLogStream.Write(LogLevelEnum.Error, "[IMediaFormat] out_stream_format has not supported format!");
                return null;
            }
            // When the formats match, both streams point at the input stream, so
            // ProcessMediaSample returns every sample unchanged.
            if (fmt.Equals(ofmt))
            {
                return _resultStream = _targetStream = in_stream;
            }
            _targetStream = in_stream;
            // The stream id is the input id plus the concrete type name, e.g.
            // "mic.FloatToInt16Encoder" for input "mic". The stream's format is built from the
            // input's values and the result format, while out_stream_format only serves the checks
            // above.
            _resultStream = new MediaStream(string.Format("{0}.{1}", in_stream.StreamId, this.GetType().Name), 
                                             new AudioFormat(fmt.SamplingPeriod, fmt.Channels,
                                                             _resultShortFmt.Encoding, 
                                                             (uint)_resultShortFmt.BitsPerSample, 0ul));
            return _resultStream;
        }

        /// <summary>
        /// Compare internal and external formats for equals
        /// </summary>
        /// <param name="t"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private static bool CompareFormat(IAudioFormat t, ShortFormat o)
        {
            // Only encoding and bit depth are compared; sampling period and channel count play no
            // part.
            return t.Encoding == o.Encoding && t.BitsPerSample == o.BitsPerSample;
        }

        /// <summary>
        /// Reset this decoder
        /// </summary>
        public void Reset()
        {
            
        }
        
        /// <summary>
        /// Decode the input sample and return result
        /// and sample can not be null and all checks has already passed
        /// </summary>
        /// <param name="sample"></param>
        /// <returns></returns>
        public MediaSample ProcessMediaSample(MediaSample sample)
        {
            // Invalid samples, samples from other streams and every sample in pass-through mode
            // are returned as they are, without being disposed.
            if (!sample.IsValid())
            {
                return sample;
            }
            if (!object.Equals(_targetStream, sample.Stream))
            {
                return sample;
            }
            if (object.Equals(_targetStream, _resultStream))
            {
                return sample;
            }
            // A valid sample without a buffer is disposed and replaced by InvalidValue.
            if (sample.Buffer == null)
            {
                sample.Dispose();
                return MediaSample.InvalidValue;
            }
            
            var size = sample.Buffer.DataSize;
            // Multiplying before dividing keeps the result exact: 4096 bytes of 32-bit input give
            // 4096 * 16 / 32 = 2048 bytes for 16-bit output.
            size *= _resultShortFmt.BitsPerSample;
            size /= _targetShortFmt.BitsPerSample;

            var ret = new MediaSample(_resultStream, _mediaBufferCache.ObtainMediaBuffer((int)size),  
                                                     sample.TimeStamp, sample.Duration);
            // The input sample is disposed once the conversion finishes, so the caller receives
            // only the new sample, which carries the same timestamp and duration.
            using (var sm_get = sample)
            {
                ProcessMediaSample(sample, ref ret);
            }
            return ret;
        }

        /// <summary>
        /// Flush this decoder
        /// </summary>
        public void Flush()
        {
            
        }

        /// <summary>
        /// The delay brought by this decoder
        /// </summary>
        public MediaTime Delay
        {
            get {
                if (_resultStream == null)
                {
                    // The delay is zero either way: before Init it is expressed in 100 ns units,
                    // and afterwards in the result stream's sampling period.
                    return new MediaTime(0L, Fractional.One100nsUnitDur);
                }
                return new MediaTime(0L, _resultStream.Format.SamplingPeriod);
            }
        }
        
        /// <summary>
        /// Get decoding time corresponding to the input time
        /// </summary>
        /// <param name="in_duration"></param>
        /// <returns></returns>
        public MediaTime GetDuration(MediaTime in_duration)
        {
            // Conversion does not change duration, so the input time is returned as is.
            return in_duration;
        }

        /// <summary>
        /// Disposing
        /// </summary>
        public void Dispose()
        {
            // Nulling the cache makes a second Dispose call do nothing.
            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
        }
    }
}
