/*
 * Entity placing one GRID_CLOCKS row on one GRID_DAYS row at hour_num, linked through clock_id and
 * day_id.
 */
namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class GRID_CLOCK_POS
    {
        public int id { get; set; }
        public int day_id { get; set; }
        public int clock_id { get; set; }
        public int hour_num { get; set; }
    
        public virtual GRID_CLOCKS GRID_CLOCKS { get; set; }
        public virtual GRID_DAYS GRID_DAYS { get; set; }
    }
}
