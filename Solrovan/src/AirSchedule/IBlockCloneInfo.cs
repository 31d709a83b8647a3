/*
 * Read-only active state, database id, timestamp and RepeaterCrc of a cloned block.
 */
namespace Solrovan.AirSchedule
{
    public interface IBlockCloneInfo
    {
        bool Active { get; }
        uint DbId { get; }
        ulong DbTimestamp { get; }
        uint RepeaterCrc { get; }
    }
}
