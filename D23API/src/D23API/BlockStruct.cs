using System;


namespace D23API
{
    /// <summary>
    /// These are bit flags stored in a uint, so values combine with OR and are tested with AND.
    /// </summary>
    [Flags]
    public enum BlockFlags : uint
    {
        /// <summary>
        /// The value 0x0002 is not assigned here.
        /// </summary>
        BF_NOLATE = 0x0001,
        BF_NOEARL = 0x0004,
        BF_SPLIT_BLK = 0x0008,             // device can split block
        BF_SPLIT_PH = 0x0010,              // also correct AM of phrases, works only with single unit devices eg wav-card
        BF_TIME_FIX = 0x0020,                // for external devices
        BF_AUTO_BLOCK = 0x0040,  // automatically created Block for phrase
        BF_INSIDE_PROGRAM = 0x0080,             // block is inside program. code checks this flag when drag and dropping blocks
        BF_MANUAL_LOAD = 0x0100,             // block is loaded manully on the spot via LOAD
        BF_MUS_OVERPLAN = 0x0200, // mus created for filling time over prpgram time, must be removed
        BF_EXT_BLK_CMD_ON_START = 0x0400, // external block command
        BF_EXT_BLK_CMD_ON_STOP = 0x0800,  // external block command
        BF_EXT_BLK_CMD_ON_OUTRO = 0x1000,  // external block command
        /// <summary>
        /// This is the union of the three command bits above: 0x0400 | 0x0800 | 0x1000 = 0x1c00.
        /// </summary>
        BF_EXT_BLK_CMD = 0x1c00,  // external block command
        BF_ETIME_FIX = 0x2000,
        BF_NTIME_FIX = 0x4000,

        /// <summary>
        /// This equals 0x4000|0x2000|0x0020|0x0010|0x0008|0x0004|0x0001, which gives 0x603D.
        /// </summary>
        BF_TIME_MASK = 0x603D,
        BF_AUTO_CALC_TIME = 0x8000, // do auto calc time block in edit mode
        /// <summary>
        /// Values from here on lie above 16 bits, so any store narrower than 32 bits would drop
        /// them.
        /// </summary>
        BF_REGIONAL = 0x10000,   // block exist only in region
        BF_MAIN_IN_REGION = 0x20000, // block is deleted in main network
        BF_DISABLE_UPDATE_REGION = 0x40000
    }

    /// <summary>
    /// These are bit flags for block retrieval. They are a separate set from BlockFlags, and equal
    /// bit values there mean different things.
    /// </summary>
    [Flags]
    public enum BlockRetrFlags : uint
    {
        BRF_DTMF_ONLY = 0x0004, // retrieve dtmf block only
        BRF_SKIP_FIRST_ON_DTMF = 0x0008, // retrieve and skip big url on such url
        BRF_RETR = 0x0010,              // for internal use only
        BRF_IGNORE_X_CMD = 0x0020,              // retrieve any block no condition by range X
        BRF_SPLIT_BLK = 0x0040,
        BRF_SPLIT_PH = 0x0080,              // also correct AM of phrases
        BRF_SPLIT_MUS = 0x0100
    }
}
