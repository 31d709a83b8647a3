using System;
using System.Collections.Generic;
using System.Text;
using TORBEVIA.Media.Primitives;

namespace TORBEVIA.Media
{
    /// <summary>
    /// A set of AudioFormat Helpers
    /// </summary>
    public static class AudioFormatHelper
    {
        //--------------------------------------------
        //-- Media Predefined Constants
        private const string DefaultAudioEncoding = "pcm.float.le";
        private const uint DefaultAudioBitsPerSample = 32;
        //--------------------------------------------

        //--------------------------------------------
        //-- Media Mapping structures

        private struct WaveFileEncodingEntry
        {
            public WaveFormatExTag fmt_layout;
            public Mpeg1AudioLayer mpeg_layer;

            public WaveFileEncodingEntry(WaveFormatExTag f, Mpeg1AudioLayer m)
            { fmt_layout = f; mpeg_layer = m; }
        }

        /// <summary>
        /// Both MPEG tags map to "mp3", so this map cannot be inverted reliably; use _formatMapper
        /// for encoding to tag.
        /// </summary>
        public static readonly Dictionary<WaveFormatExTag, string> WaveFormatExToEncoding =
            new Dictionary<WaveFormatExTag, string> {
                {WaveFormatExTag.TAG_WAVE_FORMAT_UNKNOWN , "unknown" },
                {WaveFormatExTag.TAG_WAVE_FORMAT_PCM, "pcm.fixed.le" },
                {WaveFormatExTag.TAG_WAVE_FORMAT_IEEE_FLOAT, "pcm.float.le" },
                {WaveFormatExTag.TAG_WAVE_FORMAT_MPEG, "mp3" },
                {WaveFormatExTag.TAG_WAVE_FORMAT_MPEGLAYER3, "mp3" }
            };

        /// <summary>
        /// Only the encodings listed here can produce a WAV fmt chunk; any other one makes
        /// CreateWaveAudioFmtChunkFormatter throw.
        /// </summary>
        private static Dictionary<string, WaveFileEncodingEntry> _formatMapper =
            new Dictionary<string, WaveFileEncodingEntry>()
            {
                { "pcm.float.le", new WaveFileEncodingEntry(WaveFormatExTag.TAG_WAVE_FORMAT_IEEE_FLOAT, Mpeg1AudioLayer.NONE)},
                { "pcm.fixed.le", new WaveFileEncodingEntry(WaveFormatExTag.TAG_WAVE_FORMAT_PCM, Mpeg1AudioLayer.NONE)},
                { "mp1", new WaveFileEncodingEntry(WaveFormatExTag.TAG_WAVE_FORMAT_MPEG, Mpeg1AudioLayer.ACM_MPEG_LAYER1)},
                { "mp2", new WaveFileEncodingEntry(WaveFormatExTag.TAG_WAVE_FORMAT_MPEG, Mpeg1AudioLayer.ACM_MPEG_LAYER2)},
                { "mp3", new WaveFileEncodingEntry(WaveFormatExTag.TAG_WAVE_FORMAT_MPEG, Mpeg1AudioLayer.ACM_MPEG_LAYER3)},
            };
        //--------------------------------------------

        /// <summary>
        /// Are that audio format internal
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsDefaultAudioFormat(this IAudioFormat fmt)
        {
            // The default format is 32-bit little-endian float; other bit depths of the same
            // encoding do not count as default.
            return fmt.Encoding == DefaultAudioEncoding && fmt.BitsPerSample == DefaultAudioBitsPerSample;
        }

        /// <summary>
        /// Returns the audio format type of the specific IAudioFormat
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static EAudioFormatType AudioFormatType(this IAudioFormat fmt)
        {
            // Encoding strings are compared exactly and case-sensitively; any unlisted string,
            // including null, is classed as compressed.
            if (fmt.Encoding == "pcm.fixed.le" ||
                fmt.Encoding == "pcm.fixed.be")
            {
                return EAudioFormatType.PcmFixedPoint;
            }
            if (fmt.Encoding == "pcm.float.le" ||
                fmt.Encoding == "pcm.float.be")
            {
                return EAudioFormatType.PcmFloatPoint;
            }
            if (fmt.Encoding == "undefined" ||
                fmt.Encoding == "unknown")
            {
                return EAudioFormatType.Undefined;
            }
            return EAudioFormatType.Compressed;
        }

        /// <summary>
        /// Check that this IAudioFormat is pcm
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsPcmFixedFormat(this IAudioFormat fmt)
        {
            return AudioFormatType(fmt) == EAudioFormatType.PcmFixedPoint;
        }

        /// <summary>
        /// Check that this IAudioFormat is float point
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsPcmFloatFormat(this IAudioFormat fmt)
        {
            return AudioFormatType(fmt) == EAudioFormatType.PcmFloatPoint;
        }

        /// <summary>
        /// Check that this IAudioFormat is one of pcm formats
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsPcmFormat(this IAudioFormat fmt)
        {
            EAudioFormatType res = AudioFormatType(fmt);
            return res == EAudioFormatType.PcmFixedPoint ||
                   res == EAudioFormatType.PcmFloatPoint;
        }

        /// <summary>
        /// Check that this IAudioFormat is undefined or unknown
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsUndefinedFormat(this IAudioFormat fmt)
        {
            EAudioFormatType res = AudioFormatType(fmt);
            return res == EAudioFormatType.Undefined;
        }

        /// <summary>
        /// Return the byte order of this IAudioFormat
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static EByteOrder SampleByteOrder(this IAudioFormat fmt)
        {
            if (fmt.Encoding == "pcm.fixed.be"
                || fmt.Encoding == "pcm.float.be")
            {
                return EByteOrder.BigEndian;
            }
            return EByteOrder.LittleEndian;
        }

        /// <summary>
        /// Returns the sampling frequency of this IAudioFormat
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static uint SampleFrequency(this IAudioFormat fmt)
        {
            // The frequency is the denominator of the sampling period, which assumes a period
            // written as 1/rate; for example, 1/48000 gives 48000.
            return fmt.SamplingPeriod.Den;
        }

        /// <summary>
        /// Returns how much bytes in single sample in this foramt
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static uint BytesPerSample(this IAudioFormat fmt)
        {
            // Bits are rounded up to whole bytes: 24 bits gives 3 and 12 bits gives 2.
            return (fmt.BitsPerSample + 7) >> 3;
        }

        /// <summary>
        /// Returns the block align of this IAudioFormat 
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static uint BlockAlign(this IAudioFormat fmt)
        {
            // For 16-bit stereo, 2 bytes times 2 channels gives 4 bytes per frame.
            return fmt.BytesPerSample() * fmt.Channels;
        }

        /// <summary>
        /// Returns average bytes per second of this IAudioFormat
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static uint AverageBytesPerSecond(this IAudioFormat fmt)
        {
            // For 16-bit stereo at 44100 Hz, 4 times 44100 gives 176400 bytes per second.
            return fmt.BlockAlign() * fmt.SampleFrequency();
        }

        /// <summary>
        /// Returns unique string which fully describe
        /// specified format
        /// </summary>
        /// <returns></returns>
        public static string FormatId(this IAudioFormat fmt)
        {
            // The builder comes from the shared cache and must be handed back through
            // GetStringAndRelease, not used after that.
            StringBuilder sb = System.Text.StringBuilderCache.Acquire(16);

            sb.AppendFormat("audio.{0}.", fmt.SampleFrequency());
            if (fmt.IsPcmFixedFormat())
            {
                // PCM ids join kind and bit depth, for example "audio.48000.pcm.float32[2]"; byte
                // order is left out.
                sb.AppendFormat("pcm.fixed{0}",fmt.BitsPerSample);
            }
            else if (fmt.IsPcmFloatFormat())
            {
                sb.AppendFormat("pcm.float{0}",fmt.BitsPerSample);
            }
            else
            {
                sb.Append(fmt.Encoding);
            }
            sb.AppendFormat("[{0}]",fmt.Channels);
            return System.Text.StringBuilderCache.GetStringAndRelease(sb);
        }

		/// <summary>
		/// Calculate the expected size of formatted media
		/// </summary>
		/// <param name="fmt"></param>
		/// <returns></returns>
		public static uint FormatBlockingSize(this IAudioFormat fmt)
		{
			// Frame sizes in samples per channel for each codec; any unlisted encoding, PCM
			// included, gives 1.
			if (fmt.Encoding == "mp1")
			{
				return 384;
			}
			else if (fmt.Encoding == "mp2")
			{
				return 1152;
			}
			else if (fmt.Encoding == "mp3")
			{
				
				// MP3 at sample rates below 32 kHz uses half-length frames of 576 samples.
				if (fmt.SamplingPeriod.Den < 32000)
				{
					return 576;
				}
				else
				{
					return 1152;
				}
			}
			else if (fmt.Encoding == "ac3")
			{
				return 1536;
			}
			else if (fmt.Encoding == "aac")
			{
				return 1024;
			}
			else if (fmt.Encoding == "dts")
			{
				return 512;
			}
			return 1;
		}

        /// <summary>
        /// Create a appropriate IWaveAudioFileFmtChunkFormatter instance for this audio format
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static WaveAudioFileFmtChunkFormatterBase CreateWaveAudioFmtChunkFormatter(this IAudioFormat fmt)
        {
            WaveFileEncodingEntry entry;
            // Encodings missing from _formatMapper raise NotImplementedException rather than
            // returning null.
            if (!_formatMapper.TryGetValue(fmt.Encoding, out entry))
            {
                throw new NotImplementedException();
            }
            if (entry.fmt_layout == WaveFormatExTag.TAG_WAVE_FORMAT_MPEG)
            {
                Mpeg1AudioMode mode;
                // Any channel count other than one is written as stereo mode.
                if (fmt.Channels == 1)
                {
                    mode = Mpeg1AudioMode.ACM_MPEG_SINGLECHANNEL;
                }
                else
                {
                    mode = Mpeg1AudioMode.ACM_MPEG_STEREO;
                }
                return new Mpeg1WaveFormat(entry.mpeg_layer,
                                           (ushort)fmt.Channels, fmt.SampleFrequency(),
                                           (uint)fmt.BitRate, mode);
            }
            
            // Channels, block align and bits are cast to ushort, so larger values are truncated.
            return WaveFormatEx.CreateCustomFormat(entry.fmt_layout,
                                                   (ushort)fmt.Channels, fmt.SampleFrequency(),
                                                   fmt.AverageBytesPerSecond(), (ushort)fmt.BlockAlign(),
                                                   (ushort)fmt.BitsPerSample);
        }
    }
}
