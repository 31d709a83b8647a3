/*
 * Defines a flat name/value record with an integer Type and a ModifyDate. Value is always held as
 * a string, whatever Type says.
 */
using System;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class PARAMETERS
    {
        [DataMember]
        public int id { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public DateTime ModifyDate { get; set; }
    }
}
