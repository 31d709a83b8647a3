/*
 * Numeric codes for kinds of playlist entry, running from 1 to 0x11 with 6 unused. They are plain
 * sequential values, not bit flags.
 */
namespace Solrovan
{
    public enum PhonoTypes
    {
        PTYPE_PLAYLIST  = 0x00000001,
        PTYPE_PATTERN   = 0x00000002,
        /// <summary>
        /// PTYPE_PAUSE is 3, which equals PLAYLIST | PATTERN in bits, so compare these codes with
        /// ==.
        /// </summary>
        PTYPE_PAUSE     = 0x00000003,
        PTYPE_PHONOGRAM = 0x00000004,
        PTYPE_BLOCK     = 0x00000005,
        PTYPE_CLOCK     = 0x00000007,
        PTYPE_MEDIA     = 0x00000008,
        PTYPE_BMK       = 0x00000009,
        PTYPE_INFO      = 0x0000000A,
        PTYPE_BBLOCK    = 0x0000000B,
        PTYPE_EBLOCK    = 0x0000000C,
        PTYPE_FBLOCK    = 0x0000000D,
        PTYPE_SBJ       = 0x0000000E,
        PTYPE_ROTATE_POS= 0x0000000F,
        PTYPE_VIDEO     = 0x00000010,
        PTYPE_PLACEHOLDER = 0x00000011
    }
}
