/*
 * Describes a serializable storage record of an id, a type, an optional category id, an archive
 * value and a path. Only these scalar members are in the data contract, so the ATTRIB_VALS
 * reference is never written out.
 */
namespace DBApi
{
    using System;
    using System.Runtime.Serialization;

    [DataContractAttribute(Namespace = "http://solrovan.ru")]
    public class STORAGE
    {
        [DataMemberAttribute()]
        public int id { get; set; }
        [DataMemberAttribute()]
        public int Type { get; set; }
        /// <summary>
        /// Nullable, so an unset category is null rather than 0, unlike Type and Archive.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<int> CatId { get; set; }
        [DataMemberAttribute()]
        public int Archive { get; set; }
        [DataMemberAttribute()]
        public string Path { get; set; }
    
        public virtual ATTRIB_VALS ATTRIB_VALS { get; set; }
    }
}
