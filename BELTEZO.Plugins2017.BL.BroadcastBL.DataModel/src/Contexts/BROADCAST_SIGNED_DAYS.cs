/*
 * Entity that records a date, optionally tied to a network through network_id and NETWORKS.
 */
using System;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class BROADCAST_SIGNED_DAYS
    {
        public int id { get; set; }
        public Nullable<int> network_id { get; set; }
        public System.DateTime date { get; set; }
    
        public virtual NETWORKS NETWORKS { get; set; }
    }
}
