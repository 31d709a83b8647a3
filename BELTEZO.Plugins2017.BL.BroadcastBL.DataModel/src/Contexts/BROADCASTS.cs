/*
 * Entity for a broadcasts row, linked to its network, its releases and its templates;
 * BroadcastExtensions maps it to and from the Broadcast model.
 */
using System;
using System.Collections.Generic;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts
{
    public partial class BROADCASTS
    {
        /// <summary>
        /// Navigation sets start empty and, with lazy loading off in the context, stay empty unless
        /// related rows are loaded explicitly.
        /// </summary>
        public BROADCASTS()
        {
            this.BROADCAST_RELEASES = new HashSet<BROADCAST_RELEASES>();
            this.BROADCAST_TEMPLATES = new HashSet<BROADCAST_TEMPLATES>();
        }

        public int id { get; set; }
        public Nullable<int> network_id { get; set; }
        public int deleted { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public Nullable<int> color_rgb { get; set; }
        public TimeSpan duration { get; set; }
        /// <summary>
        /// Not read or written by BroadcastExtensions.
        /// </summary>
        public byte[] stamp { get; set; }

        public virtual ICollection<BROADCAST_RELEASES> BROADCAST_RELEASES { get; set; }
        public virtual ICollection<BROADCAST_TEMPLATES> BROADCAST_TEMPLATES { get; set; }
        public virtual NETWORKS NETWORKS { get; set; }
    }
}
