/*
 * Defines a named entry on a page (page_id) with four integer geometry columns, an optional Mode,
 * colors held as nullable ints, and an NcRoot string. Its link collections and the SJM_PAGES
 * reference are not serialized. The constructor starts all three collections empty for instances
 * created with new.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class SJM_BUTTONS
    {
        /// <summary>
        /// Creates two separate SJM_BTN_TO_BTN sets because a link record references two buttons.
        /// Each set holds the links seen from one side.
        /// </summary>
        public SJM_BUTTONS()
        {
            this.SJM_BTN_TO_BTN = new HashSet<SJM_BTN_TO_BTN>();
            this.SJM_BTN_TO_BTN1 = new HashSet<SJM_BTN_TO_BTN>();
            this.SJM_BTN_TO_PH = new HashSet<SJM_BTN_TO_PH>();
        }
    
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int page_id { get; set; }
        [DataMember]
        public int x { get; set; }
        [DataMember]
        public int y { get; set; }
        [DataMember]
        public int ex { get; set; }
        [DataMember]
        public int ey { get; set; }
        [DataMember]
        public Nullable<int> Mode { get; set; }
        [DataMember]
        public Nullable<int> BackColor { get; set; }
        [DataMember]
        public Nullable<int> TextColor { get; set; }
        [DataMember]
        public string NcRoot { get; set; }
    
        /// <summary>
        /// SJM_BTN_TO_BTN and SJM_BTN_TO_BTN1 mirror the two SJM_BUTTONS references on the link
        /// class, so one button can appear on either side of a link.
        /// </summary>
        public virtual ICollection<SJM_BTN_TO_BTN> SJM_BTN_TO_BTN { get; set; }
        public virtual ICollection<SJM_BTN_TO_BTN> SJM_BTN_TO_BTN1 { get; set; }
        public virtual ICollection<SJM_BTN_TO_PH> SJM_BTN_TO_PH { get; set; }
        public virtual SJM_PAGES SJM_PAGES { get; set; }
    }
}
