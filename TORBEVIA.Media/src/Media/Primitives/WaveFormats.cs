using System.IO;

namespace TORBEVIA.Media.Primitives
{
    /// <summary> wFormatTag of a WAVEFORMATEX. </summary>
    public enum WaveFormatExTag : ushort
    {
        TAG_WAVE_FORMAT_UNKNOWN = 0x0000,
        TAG_WAVE_FORMAT_PCM = 0x0001,
        TAG_WAVE_FORMAT_IEEE_FLOAT = 0x0003,
        TAG_WAVE_FORMAT_MPEG = 0x0050,
        TAG_WAVE_FORMAT_MPEGLAYER3 = 0x0055
    }

    /// <summary> fwHeadLayer of an MPEG1WAVEFORMAT. </summary>
    public enum Mpeg1AudioLayer : ushort
    {
        NONE = 0,
        ACM_MPEG_LAYER1 = 0x0001,
        ACM_MPEG_LAYER2 = 0x0002,
        ACM_MPEG_LAYER3 = 0x0004
    }

    /// <summary> fwHeadMode of an MPEG1WAVEFORMAT. </summary>
    public enum Mpeg1AudioMode : ushort
    {
        ACM_MPEG_STEREO = 0x0001,
        ACM_MPEG_JOINTSTEREO = 0x0002,
        ACM_MPEG_DUALCHANNEL = 0x0004,
        ACM_MPEG_SINGLECHANNEL = 0x0008
    }

    /// <summary> The "fmt " chunk of a RIFF/WAVE file. </summary>
    public abstract class WaveAudioFileFmtChunkFormatterBase
    {
        public WaveFormatExTag FormatTag { get; protected set; }
        public ushort Channels { get; protected set; }
        public uint SamplesPerSec { get; protected set; }
        public uint AvgBytesPerSec { get; protected set; }
        public ushort BlockAlign { get; protected set; }
        public ushort BitsPerSample { get; protected set; }

        /// <summary> Writes the chunk: its id, its size and the WAVEFORMATEX with what follows it. </summary>
        public void WriteChunk(BinaryWriter writer)
        {
            var extra = ExtraSize;
            writer.Write(new[] { (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
            // PCM keeps the 16-byte WAVEFORMAT; any other tag carries cbSize and its extra bytes.
            var pcm = FormatTag == WaveFormatExTag.TAG_WAVE_FORMAT_PCM && extra == 0;
            writer.Write((uint)(pcm ? 16 : 18 + extra));
            writer.Write((ushort)FormatTag);
            writer.Write(Channels);
            writer.Write(SamplesPerSec);
            writer.Write(AvgBytesPerSec);
            writer.Write(BlockAlign);
            writer.Write(BitsPerSample);
            if (pcm)
                return;
            writer.Write(extra);
            WriteExtra(writer);
        }

        protected virtual ushort ExtraSize
        {
            get { return 0; }
        }

        protected virtual void WriteExtra(BinaryWriter writer)
        {
        }
    }

    public class WaveFormatEx : WaveAudioFileFmtChunkFormatterBase
    {
        protected WaveFormatEx()
        {
        }

        public static WaveFormatEx CreateCustomFormat(WaveFormatExTag tag, ushort channels, uint samples_per_sec,
            uint avg_bytes_per_sec, ushort block_align, ushort bits_per_sample)
        {
            return new WaveFormatEx
            {
                FormatTag = tag,
                Channels = channels,
                SamplesPerSec = samples_per_sec,
                AvgBytesPerSec = avg_bytes_per_sec,
                BlockAlign = block_align,
                BitsPerSample = bits_per_sample
            };
        }
    }

    /// <summary> MPEG1WAVEFORMAT: a WAVEFORMATEX with the MPEG layer, bit rate and mode. </summary>
    public class Mpeg1WaveFormat : WaveFormatEx
    {
        public Mpeg1WaveFormat(Mpeg1AudioLayer layer, ushort channels, uint samples_per_sec, uint bit_rate, Mpeg1AudioMode mode)
        {
            FormatTag = WaveFormatExTag.TAG_WAVE_FORMAT_MPEG;
            Channels = channels;
            SamplesPerSec = samples_per_sec;
            AvgBytesPerSec = bit_rate / 8;
            BlockAlign = 1;
            BitsPerSample = 0;
            Layer = layer;
            BitRate = bit_rate;
            Mode = mode;
        }

        public Mpeg1AudioLayer Layer { get; private set; }
        public uint BitRate { get; private set; }
        public Mpeg1AudioMode Mode { get; private set; }

        protected override ushort ExtraSize
        {
            get { return 22; }
        }

        protected override void WriteExtra(BinaryWriter writer)
        {
            writer.Write((ushort)Layer);
            writer.Write(BitRate);
            writer.Write((ushort)Mode);
            writer.Write((ushort)0); // fwHeadModeExt
            writer.Write((ushort)1); // wHeadEmphasis: none
            writer.Write((ushort)0); // fwHeadFlags
            writer.Write(0u);        // dwPTSLow
            writer.Write(0u);        // dwPTSHigh
        }
    }
}
