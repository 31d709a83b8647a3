/*
 * Entity for a named clock on a network, holding the GRID_BLOCKS that fill it and the
 * GRID_CLOCK_POS rows that place it on grid days.
 */
using System;
using System.Collections.Generic;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class GRID_CLOCKS
    {
        /// <summary>
        /// Both sets start empty so a new clock can take children at once.
        /// </summary>
        public GRID_CLOCKS()
        {
            this.GRID_BLOCKS = new HashSet<GRID_BLOCKS>();
            this.GRID_CLOCK_POS = new HashSet<GRID_CLOCK_POS>();
        }
    
        public int id { get; set; }
        public string name { get; set; }
        public Nullable<int> sch_id { get; set; }
        public Nullable<int> network_id { get; set; }
    
        public virtual ICollection<GRID_BLOCKS> GRID_BLOCKS { get; set; }
        public virtual ICollection<GRID_CLOCK_POS> GRID_CLOCK_POS { get; set; }
        public virtual NETWORKS NETWORKS { get; set; }
    }
}
