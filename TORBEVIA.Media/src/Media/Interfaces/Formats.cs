using System;
using System.Collections.Generic;

namespace TORBEVIA.Media
{
    public interface IMediaFormatInfo
    {
        EMediaFormatType FormatType { get; }

        /// <summary> Encoding id such as "pcm.float.le", "pcm.fixed.le", "mp3" (see AudioEncoding, VideoEncoding). </summary>
        string Encoding { get; }
    }

    public interface IMediaFormat : IMediaFormatInfo, ICloneable, IEquatable<IMediaFormat>
    {
        /// <summary> Duration of one sample (1/rate for audio, of one frame for video). </summary>
        Fractional SamplingPeriod { get; }
        object CodecSpecificData { get; }
        ulong BitRate { get; }
    }

    public interface IAudioFormat : IMediaFormat, IEquatable<IAudioFormat>
    {
        uint Channels { get; }
        uint BitsPerSample { get; }
    }

    public interface IVideoFormat : IMediaFormat
    {
        uint Width { get; }
        uint Height { get; }
        EPixelRepresentation PixelRepresentation { get; }
    }

    public interface IMediaFileInfo
    {
        string Extension { get; }
        bool HasHeader { get; }
    }

    /// <summary> One stream of a source: its id and format. </summary>
    public interface IMediaStream : IEquatable<IMediaStream>
    {
        string StreamId { get; }
        IMediaFormat Format { get; }
    }

    /// <summary> The format a capture device is asked to deliver. </summary>
    public struct AudioCaps
    {
        public IAudioFormat RequiredAudioFormat;

        /// <summary> Samples per media sample; 0 leaves the device's own size. </summary>
        public long MediaSampleSize;
    }

    /// <summary> What a capture device can deliver. </summary>
    public class AudioCapabilities
    {
        public List<uint> Channels;
        public List<string> AudioEncodings;
        public Dictionary<Fractional, RangeMediaSample> RangeMediaSamples;
    }
}
