/*
 * Defines a data-contract record with a required SearchCatID, a Regex string, three optional
 * category ids, timeouts and integer switches. CopyFrom fills this record from any
 * ISUBSTITUTION_TYPES through CopyFromHelper and then turns the value -1 in any of the three
 * optional category ids into null. Four ATTRIB_VALS references and a schedule link collection are
 * kept outside the contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NetHelpers;
using TORBEVIA.Schedule.Types;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class SUBSTITUTION_TYPES : ISUBSTITUTION_TYPES, ICopyFrom<ISUBSTITUTION_TYPES>
    {
        #region ICopyFrom<ISUBSTITUTION_TYPES> Members

        /// <summary>
        /// After copying, it normalizes the optional category ids so that -1 from the source is
        /// stored as null. For example, a source with PrevCatID = -1, NextCatID = 7 and
        /// DefaultCatID = null ends with PrevCatID = null, NextCatID = 7 and DefaultCatID = null.
        /// </summary>
        public void CopyFrom(ISUBSTITUTION_TYPES item)
        {
            CopyFromHelper<ISUBSTITUTION_TYPES>.CopyFrom(this, item);

            // These checks run after the helper so they act on the values just copied. Only
            // exactly -1 is cleared; other negative numbers are kept.
            if (NextCatID != null && NextCatID == -1) NextCatID = null;
            if (PrevCatID != null && PrevCatID == -1) PrevCatID = null;
            if (DefaultCatID != null && DefaultCatID == -1) DefaultCatID = null;
        }

        #endregion

        public SUBSTITUTION_TYPES()
        {
            this.SUBSTITUTION_TO_SCHEDULES = new HashSet<SUBSTITUTION_TO_SCHEDULES>();
        }

        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int SearchCatID { get; set; }
        [DataMember]
        public string Regex { get; set; }
        [DataMember]
        public Nullable<int> PrevCatID { get; set; }
        [DataMember]
        public Nullable<int> NextCatID { get; set; }
        [DataMember]
        public Nullable<int> DefaultCatID { get; set; }
        [DataMember]
        public Nullable<int> SubTimeout { get; set; }
        [DataMember]
        public Nullable<int> LifeTime { get; set; }
        [DataMember]
        public int Enable { get; set; }
        [DataMember]
        public int ActualTime { get; set; }
        [DataMember]
        public int DefaultWithoutEnvironment { get; set; }
        [DataMember]
        public string StartField { get; set; }
        [DataMember]
        public string DeleteStartField { get; set; }
    
        /// <summary>
        /// The four ATTRIB_VALS references are told apart only by their numeric suffix. This code
        /// does not tie any of them to SearchCatID, PrevCatID, NextCatID or DefaultCatID.
        /// </summary>
        public virtual ATTRIB_VALS ATTRIB_VALS { get; set; }
        public virtual ATTRIB_VALS ATTRIB_VALS1 { get; set; }
        public virtual ATTRIB_VALS ATTRIB_VALS2 { get; set; }
        public virtual ATTRIB_VALS ATTRIB_VALS3 { get; set; }
        public virtual ICollection<SUBSTITUTION_TO_SCHEDULES> SUBSTITUTION_TO_SCHEDULES { get; set; }
    }
}
