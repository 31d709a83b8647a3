/*
 * Reads a block's numeric Type as the BlockType enum.
 */
namespace Solrovan.AirSchedule
{
    public static class IScheduleBlockExtension
    {
        public static BlockType TypeOfBlock(this IScheduleBlock blk)
        {
            return (BlockType)blk.Type;
        }
    }
}
