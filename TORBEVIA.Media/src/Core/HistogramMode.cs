namespace TORBEVIA.Core
{
    /// <summary> What a Histogram counts: the rate of events, the duration between BeginTime and EndTime,
    /// or durations that the caller gives with a delay argument. </summary>
    public enum HistogramMode
    {
        Frequency,
        Duration,
        WithDelayArgument
    }
}
