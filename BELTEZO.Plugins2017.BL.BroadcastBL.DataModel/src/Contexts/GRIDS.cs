/*
 * Entity for a named grid on a network, with an optional date and schedule id, owning the
 * GRID_DAYS rows whose grid_id points back to it.
 */
using System;
using System.Collections.Generic;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class GRIDS
    {
        public GRIDS()
        {
            this.GRID_DAYS = new HashSet<GRID_DAYS>();
        }
    
        public int id { get; set; }
        public Nullable<System.DateTime> bdate { get; set; }
        public string name { get; set; }
        public Nullable<int> schedule_id { get; set; }
        public Nullable<int> network_id { get; set; }
    
        public virtual ICollection<GRID_DAYS> GRID_DAYS { get; set; }
        public virtual NETWORKS NETWORKS { get; set; }
    }
}
