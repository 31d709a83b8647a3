namespace Solrovan.SolrovanMedia
{
    /// <summary>
    /// A tick length of Num/Den seconds (for example 1/48000 for 48 kHz samples).
    /// </summary>
    public struct DmFractional
    {
        public int Num;
        public int Den;

        public DmFractional(int num, int den)
        {
            Num = num;
            Den = den;
        }
    }

    /// <summary>
    /// A media time: Value ticks of Ticks each.
    /// </summary>
    public struct DmTime
    {
        public long Value;
        public DmFractional Ticks;

        public DmTime(long value, DmFractional ticks)
        {
            Value = value;
            Ticks = ticks;
        }
    }

    /// <summary>
    /// Descriptive info of a media stream.
    /// </summary>
    public interface IDmInfo
    {
    }

    /// <summary>
    /// Result of IDmManager.CalculateAudioLogLoudness: the loudness in LUFS, null when the interval
    /// gave no value.
    /// </summary>
    public class LoudnessCalcResult
    {
        public bool IsSuccess { get; set; }
        public double? Result { get; set; }
        public string ErrMsg { get; set; }
    }
}
