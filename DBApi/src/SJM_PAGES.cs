/*
 * Describes a serializable page record whose scalar settings carry [DataMember] and whose related
 * objects do not. DataContractSerializer writes only [DataMember] members, so a serialized page
 * carries its ids, sizes, colours and TmStamp but none of its buttons, layout or related pages.
 * The constructor fills both collection properties up front, so they start empty rather than null.
 */
namespace DBApi
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContractAttribute(Namespace = "http://solrovan.ru")]
    public class SJM_PAGES
    {
        /// <summary>
        /// Starting both collections as empty HashSets lets callers add or enumerate straight away
        /// on a new page without a null check.
        /// </summary>
        public SJM_PAGES()
        {
            this.SJM_BUTTONS = new HashSet<SJM_BUTTONS>();
            this.SJM_PAGES1 = new HashSet<SJM_PAGES>();
        }

        [DataMemberAttribute()]
        public int id { get; set; }
        [DataMemberAttribute()]
        public string Name { get; set; }
        [DataMemberAttribute()]
        public int layout_id { get; set; }
        [DataMemberAttribute()]
        public int Width { get; set; }
        [DataMemberAttribute()]
        public int Height { get; set; }
        /// <summary>
        /// Ready and the three colour values are nullable, so null here is distinct from 0.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<int> Ready { get; set; }
        [DataMemberAttribute()]
        public Nullable<int> BackColor { get; set; }
        [DataMemberAttribute()]
        public Nullable<int> BtnBackColor { get; set; }
        [DataMemberAttribute()]
        public Nullable<int> BtnTextColor { get; set; }
        [DataMemberAttribute()]
        public string NcRoot { get; set; }
        [DataMemberAttribute()]
        public byte[] TmStamp { get; set; }
        [DataMemberAttribute()]
        public Nullable<int> master_id { get; set; }
    
        /// <summary>
        /// Virtual and without [DataMember], so none of these four navigation properties is
        /// serialized and a derived type may override them.
        /// </summary>
        public virtual ICollection<SJM_BUTTONS> SJM_BUTTONS { get; set; }
        public virtual SJM_LAYOUTS SJM_LAYOUTS { get; set; }
        /// <summary>
        /// SJM_PAGES1 and SJM_PAGES2 both refer back to SJM_PAGES, so pages can reference each
        /// other; leaving them out of the contract means the serializer never follows such a
        /// reference.
        /// </summary>
        public virtual ICollection<SJM_PAGES> SJM_PAGES1 { get; set; }
        public virtual SJM_PAGES SJM_PAGES2 { get; set; }
    }
}
