namespace TORBEVIA.Schedule.Types
{
    using System;

    /// <summary>
    /// Command bits of a schedule item (ELEM/Cmd, the PH table's Cmd); the bits are those of the playlist command word.
    /// </summary>
    [Flags]
    public enum CmdFlags : uint
    {
        VoiceTrack = 0x00000800,
        /// <summary>
        /// The item is skipped on air.
        /// </summary>
        ToEteriaIgnore = 0x40000000
    }
}
