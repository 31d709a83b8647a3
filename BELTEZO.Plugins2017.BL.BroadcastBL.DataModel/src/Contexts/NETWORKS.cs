/*
 * Entity for a named network at the top of the graph: broadcasts, releases, signed days, grids and
 * clocks each point to it through network_id.
 */
using System.Collections.Generic;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class NETWORKS
    {
        /// <summary>
        /// All five sets start empty; with lazy loading off they fill only when related rows are
        /// loaded.
        /// </summary>
        public NETWORKS()
        {
            this.BROADCAST_RELEASES = new HashSet<BROADCAST_RELEASES>();
            this.BROADCAST_SIGNED_DAYS = new HashSet<BROADCAST_SIGNED_DAYS>();
            this.BROADCASTS = new HashSet<BROADCASTS>();
            this.GRID_CLOCKS = new HashSet<GRID_CLOCKS>();
            this.GRIDS = new HashSet<GRIDS>();
        }

        public int id { get; set; }
        public string name { get; set; }

        public virtual ICollection<BROADCAST_RELEASES> BROADCAST_RELEASES { get; set; }
        public virtual ICollection<BROADCAST_SIGNED_DAYS> BROADCAST_SIGNED_DAYS { get; set; }
        public virtual ICollection<BROADCASTS> BROADCASTS { get; set; }
        public virtual ICollection<GRID_CLOCKS> GRID_CLOCKS { get; set; }
        public virtual ICollection<GRIDS> GRIDS { get; set; }
    }
}
