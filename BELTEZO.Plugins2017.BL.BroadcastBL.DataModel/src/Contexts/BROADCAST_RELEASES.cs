/*
 * Entity for one scheduled release of a broadcast on a network, with its start, duration and int
 * flags.
 */
using System;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class BROADCAST_RELEASES
    {
        public int id { get; set; }
        public int network_id { get; set; }
        public int broadcasts_id { get; set; }
        /// <summary>
        /// Only the time of day reaches BroadcastReleasePosition.
        /// </summary>
        public System.DateTime start_datetime { get; set; }
        public System.TimeSpan duration { get; set; }
        public int cancelled { get; set; }
        public int origin_type { get; set; }
    
        public virtual BROADCASTS BROADCASTS { get; set; }
        public virtual NETWORKS NETWORKS { get; set; }
    }
}
