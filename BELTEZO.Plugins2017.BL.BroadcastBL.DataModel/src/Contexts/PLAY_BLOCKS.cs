/*
 * Entity for a named block with its own timing fields, optional broadcast_id and runtime_ms, and
 * the GRID_BLOCKS rows that place it in clocks.
 */
using System;
using System.Collections.Generic;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class PLAY_BLOCKS
    {
        public PLAY_BLOCKS()
        {
            this.GRID_BLOCKS = new HashSet<GRID_BLOCKS>();
        }
    
        public int id { get; set; }
        public int b_time { get; set; }
        public int dur { get; set; }
        public int type { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Kept as a raw string; nothing here parses it.
        /// </summary>
        public string blk_data { get; set; }
        public Nullable<int> runtime_ms { get; set; }
        public Nullable<int> broadcast_id { get; set; }
    
        public virtual ICollection<GRID_BLOCKS> GRID_BLOCKS { get; set; }
    }
}
