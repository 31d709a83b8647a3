/*
 * Describes an audio stream format for export through MEF as IAudioFormat: sampling period,
 * channel count, encoding name, bits per sample and bit rate. Formats are compared by the shared
 * media-format check plus the audio-only fields.
 */
using System;
using System.Text;
using System.ComponentModel.Composition;

namespace TORBEVIA.Media
{
    [Export(typeof(IAudioFormat))]
    [PartNotDiscoverable]
    public class AudioFormat : IAudioFormat
    {
        public AudioFormat(uint freq, uint channelCount, string encoding = "pcm.float.le", uint bitPerSample = 32, ulong bitrate = 0)
            : this(new Fractional(1, freq), channelCount, encoding, bitPerSample, bitrate) { }

        public AudioFormat(Fractional rate, uint channels, string encoding = "pcm.float.le", uint bitPerSample = 32, ulong bitrate = 0)
        {
            SamplingPeriod = rate;
            Channels = channels;
            // Encoding is assigned first, then a null or empty value throws.
            if (String.IsNullOrEmpty(Encoding = encoding))
            {
                throw new ArgumentNullException();
            }
            // Zero bits per sample falls back to 16, unlike the parameter default of 32.
            BitsPerSample = bitPerSample == 0 ? 16 : bitPerSample;
            BitRate = bitrate;
        }

        #region IAudioFormat Members

        public uint Channels { get; private set; }

        public String Encoding { get; private set; }

        public uint BitsPerSample { get; private set; }

        #endregion

        #region IMediaFormat Members

        public EMediaFormatType FormatType
        {
            get { return EMediaFormatType.Audio; }
        }

        #endregion

        #region IMediaFormatInfo Members

        public Fractional SamplingPeriod { get; private set; }

        public object CodecSpecificData { get; set; }

        public ulong BitRate { get; private set; }

        #endregion

        #region ICloneable Members

        public Object Clone()
        {
            // Shallow copy, so CodecSpecificData is shared by reference with the clone.
            return MemberwiseClone();
        }

        #endregion

        public override string ToString()
        {
            return String.Format("SamplingPeriod: {0}; BitRate{1}; BitsPerSample: {2}; Channels: {3}; Encoding: {4}, FormatType: {5}"
                , SamplingPeriod, BitRate, BitsPerSample, Channels, Encoding, FormatType);
        }

        #region IEquatable<?> Members
        public bool Equals(IMediaFormat other)
        {
            if (other == null)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Audio formats take the stricter audio comparison; any other format falls back to the
            // shared media-format check.
            IAudioFormat audioInfo = other as IAudioFormat;

            if (audioInfo != null)
            {
                return Equals(audioInfo);
            }

            return MediaFormatHelper.InternalEquals(this, other);
        }

        public bool Equals(IAudioFormat other)
        {
            if (!MediaFormatHelper.InternalEquals(this, other))
            {
                return false;
            }


            // Beyond MediaFormatHelper.InternalEquals, only channel count and bits per sample are
            // compared here.
            return Channels == other.Channels
                && BitsPerSample == other.BitsPerSample;
        }
        #endregion
    }
}
