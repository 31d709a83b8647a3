/*
 * Defines a standalone data-contract record with no reference properties. It holds name strings, a
 * date, a long BlkMT and a binary TmStamp, and carries its content both as raw bytes in BlkBinary
 * and as text in BlkXml.
 */
using System;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class P_BLOCKS
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string DdbOwner { get; set; }
        [DataMember]
        public string SchName { get; set; }
        [DataMember]
        public string BlkName { get; set; }
        [DataMember]
        public System.DateTime BlkDate { get; set; }
        [DataMember]
        public byte[] TmStamp { get; set; }
        [DataMember]
        public long BlkMT { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public byte[] BlkBinary { get; set; }
        [DataMember]
        public string BlkXml { get; set; }
        /// <summary>
        /// BlkType and BlkLength are nullable, so code reading them must handle a missing value
        /// apart from zero.
        /// </summary>
        [DataMember]
        public Nullable<int> BlkType { get; set; }
        [DataMember]
        public Nullable<int> BlkLength { get; set; }
    }
}
