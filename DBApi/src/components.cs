/*
 * Serializable component row with a name, a text version, an optional numeric version and an
 * optional add date.
 */
using System;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class components
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string vers { get; set; }
        /// <summary>
        /// Nullable, so a row may lack the numeric form of its version even when vers is set.
        /// </summary>
        [DataMember]
        public Nullable<int> veri { get; set; }
        [DataMember]
        public Nullable<System.DateTime> AddDate { get; set; }
    }
}
