/*
 * Join entity placing one PLAY_BLOCKS row into one GRID_CLOCKS row through play_block_id and
 * clock_id.
 */
namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class GRID_BLOCKS
    {
        public int id { get; set; }
        public int clock_id { get; set; }
        public int play_block_id { get; set; }
    
        public virtual GRID_CLOCKS GRID_CLOCKS { get; set; }
        public virtual PLAY_BLOCKS PLAY_BLOCKS { get; set; }
    }
}
