/*
 * Two 32-bit flag sets for playlist command bits. TypeCmd uses every bit except 0x10, and its uint
 * base lets PLCMD_FROM_IMPORT take the top bit 0x80000000. TypeCmd2 has single flags and also
 * named masks that combine them.
 */
using System;

namespace Solrovan
{
    [Flags]
    public enum TypeCmd : uint
    {
        PLC_FIX_BTIME                 = 0x00000001,
        PLC_FIX_ETIME                 = 0x00000002,
        PLCMD_EXT_BLK_CMD_DONE        = 0x00000004,
        PLCMD_CIRCLE                  = 0x00000008,
        PLCMD_MAG_POS                 = 0x00000020,
        PLCMD_STOP                    = 0x00000040,
        PLCMD_FIX_TIME                = 0x00000080,
        PLCMD_LOOP_OUTRO              = 0x00000100,
        PLCMD_LOOP_NONSTOP            = 0x00000200,
        PLCMD_MIC                     = 0x00000400,
        PLCMD_VOICE_TRACK             = 0x00000800,
        PLCMD_DB_FROM_IMPORT          = 0x00001000,
        PLCMD_JROT_POS                = 0x00002000,
        PLCMD_KEEP_BOTTOM             = 0x00004000,
        PLCMD_STOP_FIX                = 0x00008000,
        PLCMD_LOCK_SRC_UPDATE         = 0x00010000,
        PLCMD_FROM_TEMPLATE           = 0x00020000,
        PLCMD_SYNC_DB_ON              = 0x00040000,
        PLCMD_SYNC_DB_OFF             = 0x00080000,
        PLCMD_LOCK_STOP_UPDATE        = 0x00100000,
        PLCMD_DISABLE_AUTO_UPDATE     = 0x00200000,
        PLCMD_WAS_ADDED_TO_END        = 0x00400000,
        PLCMD_EXT_BLK_CMD_ON_START    = 0x00800000,
        PLCMD_EXT_BLK_CMD_ON_STOP     = 0x01000000,
        PLCMD_EXT_BLK_CMD_ON_OUTRO    = 0x02000000,
        PLCMD_MUSIC_BED               = 0x04000000,
        PLCMD_FROM_GAP_C_FILLER       = 0x08000000,
        PLCMD_FROM_GAP_F_FILLER       = 0x10000000,
        PLCMD_TEMPLATE                = 0x20000000,
        PLCMD_SKIP                    = 0x40000000,
        PLCMD_FROM_IMPORT             = 0x80000000
    }

    [Flags]
    public enum TypeCmd2 : uint
    {
        PLCMD2_TXT_SYNC              = 0x00000001,
        PLCMD2_TXT_READY             = 0x00000002,
        PLCMD2_SND_READY             = 0x00000004,
        PLCMD2_READY_ON_AIR          = 0x00000008,
        PLCMD2_USE_PLAN_DUR          = 0x00000010,
        PLCMD2_TXT_NOT_READY         = 0x00000020,
        PLCMD2_SND_NOT_READY         = 0x00000040,
        /// <summary>
        /// Covers both text state bits, 0x02 | 0x20. Masking with it isolates text state from other
        /// flags, and a zero result means neither ready nor not-ready is set.
        /// </summary>
        PLCMD2_TXT_READY_MASK        = 0x00000022,
        /// <summary>
        /// The same pairing for sound: 0x04 | 0x40 = 0x44.
        /// </summary>
        PLCMD2_SND_READY_MASK        = 0x00000044,
        PLCMD2_RETR_ON               = 0x00000100,
        PLCMD2_FROM_IMPORT_MEDIA     = 0x00000200,
        PLCMD2_TAILER                = 0x00000400,
        PLCMD2_MAIN_IN_REGION        = 0x00000800,
        PLCMD2_FIX_ROTATE_DUR        = 0x00001000,
        PLCMD2_IMP_NAME_FROM_TXT_FILE= 0x00002000,
        PLCMD2_RUNTIME_PRIORITY_MANUAL  = 0x00004000,
        PLCMD2_RUNTIME_PRIORITY_PLANNED = 0x00008000,
        /// <summary>
        /// Manual 0x4000 plus planned 0x8000 gives 0xC000, the two-bit runtime priority field.
        /// </summary>
        PLCMD2_RUNTIME_PRIORITY_MASK    = 0x0000C000,
        /// <summary>
        /// This is not a single bit but 0x2000 | 0x0800 | 0x0200. HasFlag with it requires all
        /// three bits, while (value &amp; DB_IGNORE) != 0 matches any one of them.
        /// </summary>
        PLCMD2_DB_IGNORE             = 0x00002A00
    }
}
