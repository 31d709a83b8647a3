using NetHelpers.Localized;
using D3API.Properties;

namespace Solrovan.AirSchedule
{
    /// <summary>
    /// The values are single bits (1, 2, 4, 8, 0x10, 0x40000000), but the enum has no [Flags].
    /// IScheduleBlock.Type stores them as int.
    /// </summary>
    public enum BlockType
    {
        [LocalizedDisplayName("BLK_TYPE_RECL", typeof(Resources))]
        BLK_TYPE_RECL = 0x00000001,

        [LocalizedDisplayName("BLK_TYPE_NEWS", typeof(Resources))]
        BLK_TYPE_NEWS = 0x00000002,

        [LocalizedDisplayName("BLK_TYPE_PROG", typeof(Resources))]
        BLK_TYPE_PROG = 0x00000004,

        /// <summary>
        /// A block whose elements go on air at their own times (009 cuts them out of a live recording).
        /// </summary>
        [LocalizedDisplayName("BLK_TYPE_TIMED", typeof(Resources))]
        BLK_TYPE_TIMED = 0x00000008,

        [LocalizedDisplayName("BLK_TYPE_MUS", typeof(Resources))]
        BLK_TYPE_MUS  = 0x00000010,

        [LocalizedDisplayName("BLK_TYPE_DEF", typeof(Resources))]
        BLK_TYPE_DEF  = 0x40000000,
    }

    /// <summary>
    /// How a block's time is pinned. NextBlock (3) has the same number as Begin | End, although the
    /// enum is not declared as flags.
    /// </summary>
    public enum FixTimeModes
    {
        None  = 0,
        /// <summary>
        /// Fix on begin
        /// </summary>
        Begin = 1,
        /// <summary>
        /// Fix on end
        /// </summary>
        End   = 2,
        /// <summary>
        /// Fix End of it and Begin of next block
        /// </summary>
        NextBlock  = 3,
    }
}
