/*
 * Entity for a repeating broadcast slot: a date range, start time and duration, with optional week
 * day, week, month and month day fields.
 */
using System;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class BROADCAST_TEMPLATES
    {
        public int id { get; set; }
        public int broadcasts_id { get; set; }
        public System.DateTime start_date { get; set; }
        /// <summary>
        /// Null here passes through to BroadcastTemplatePosition.EndDate unchanged.
        /// </summary>
        public Nullable<System.DateTime> end_date { get; set; }
        public System.TimeSpan start_time { get; set; }
        public System.TimeSpan duration { get; set; }
        public Nullable<int> week_day { get; set; }
        public Nullable<int> month_num { get; set; }
        public Nullable<int> month_day { get; set; }
        public Nullable<int> week { get; set; }
        

        public virtual BROADCASTS BROADCASTS { get; set; }
    }
}
