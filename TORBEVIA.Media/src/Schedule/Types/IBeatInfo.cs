namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Beat grid of a track (ELEM/FONO_INFO/CN_BeatInfo).
    /// </summary>
    public interface IBeatInfo
    {
        double SmplPerBeat { get; set; }
        uint BeatPerBar { get; set; }
        uint Measure { get; set; }
        uint CrossBeatsMask { get; set; }
        uint CrossHalfBeatsMask { get; set; }

        /// <summary>
        /// True when the grid holds a beat length and a beat count.
        /// </summary>
        bool IsSet { get; }
    }
}
