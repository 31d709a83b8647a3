/*
 * Describes a small serializable record of an id, a version number and a critical flag stored as
 * an int.
 */
namespace DBApi
{
    using System;
    using System.Runtime.Serialization;

    [DataContractAttribute(Namespace = "http://solrovan.ru")]
    public class TRACT
    {
        [DataMemberAttribute()]
        public int id { get; set; }
        [DataMemberAttribute()]
        public int Version { get; set; }
        [DataMemberAttribute()]
        public int critical { get; set; }
    }
}
