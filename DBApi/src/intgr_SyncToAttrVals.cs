/*
 * Serializable mapping inside one sync database from an external category id, with an optional
 * partition, to a local attribute value through attrval_id. It implements ISyncToAttrVals, and
 * CopyFromHelper fills it from any such item.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System;
using System.Runtime.Serialization;
using NetHelpers;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class intgr_SyncToAttrVals : Datas.ISyncToAttrVals, ICopyFrom<Datas.ISyncToAttrVals>
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public int SyncedDbId { get; set; }
        /// <summary>
        /// Nullable, so a mapping can apply with no partition set.
        /// </summary>
        [DataMember]
        public Nullable<int> ExternalPartition { get; set; }
        [DataMember]
        public int attrval_id { get; set; }
        [DataMember]
        public string ExternalCatID { get; set; }

        public virtual ATTRIB_VALS ATTRIB_VALS { get; set; }
        public virtual intgr_SyncDataBases intgr_SyncDataBases { get; set; }

        // Конструктор копирования
        public intgr_SyncToAttrVals()
        {
        }
        public intgr_SyncToAttrVals(Datas.ISyncToAttrVals item)
        {
            // Delegates wholly to CopyFrom. The parameterless constructor is empty, so nothing is
            // skipped.
            CopyFrom(item);
        }

        //Реализация ICopyFrom<IntegrationToAttrVals>
        public void CopyFrom(Datas.ISyncToAttrVals item)
        {
            CopyFromHelper<Datas.ISyncToAttrVals>.CopyFrom(this, item);
        }

    }
}
