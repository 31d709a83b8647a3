/*
 * Entity for a day of a grid, described by optional week_day, week, month_num and month_day values
 * and linked to the GRID_CLOCK_POS rows that place clocks on it.
 */
using System;
using System.Collections.Generic;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class GRID_DAYS
    {
        public GRID_DAYS()
        {
            this.GRID_CLOCK_POS = new HashSet<GRID_CLOCK_POS>();
        }
    
        public int id { get; set; }
        public int grid_id { get; set; }
        public Nullable<int> week_day { get; set; }
        public Nullable<int> month_num { get; set; }
        public Nullable<int> month_day { get; set; }
        public Nullable<int> week { get; set; }
    
        public virtual ICollection<GRID_CLOCK_POS> GRID_CLOCK_POS { get; set; }
        public virtual GRIDS GRIDS { get; set; }
    }
}
