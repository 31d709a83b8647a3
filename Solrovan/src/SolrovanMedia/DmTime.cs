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

        /// <summary>
        /// The sum in the ticks of the left time; the right one is counted over into them when its ticks differ.
        /// </summary>
        public static DmTime operator +(DmTime a, DmTime b)
        {
            if (a.Ticks.Num == b.Ticks.Num && a.Ticks.Den == b.Ticks.Den)
                return new DmTime(a.Value + b.Value, a.Ticks);
            return new DmTime(a.Value + b.Value * b.Ticks.Num * a.Ticks.Den / ((long)b.Ticks.Den * a.Ticks.Num), a.Ticks);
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
