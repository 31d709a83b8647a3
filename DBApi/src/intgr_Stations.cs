/*
 * Serializable station under one data source, identified by UID and Title, that implements
 * IStation. A station gathers the field mappings, reconcile schedules and sync database settings
 * that refer to it through StationId. It can be built from or refreshed by any IStation through
 * the shared copy helper. The navigation collections never serialize because they lack DataMember.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NetHelpers;



namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class intgr_Stations : Datas.IStation, ICopyFrom<Datas.IStation>
    {
        /// <summary>
        /// Only this constructor creates the three empty sets. The copy constructor and
        /// deserialization both bypass it.
        /// </summary>
        public intgr_Stations()
        {
            this.intgr_FieldMapping = new HashSet<intgr_FieldMapping>();
            this.intgr_ReconcileSchedules = new HashSet<intgr_ReconcileSchedules>();
            this.intgr_SyncDataBases = new HashSet<intgr_SyncDataBases>();
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int DataSourceId { get; set; }
        [DataMember]
        public string UID { get; set; }
        [DataMember]
        public string Title { get; set; }

        public virtual intgr_DataSources intgr_DataSources { get; set; }
        public virtual ICollection<intgr_FieldMapping> intgr_FieldMapping { get; set; }
        public virtual ICollection<intgr_ReconcileSchedules> intgr_ReconcileSchedules { get; set; }
        public virtual ICollection<intgr_SyncDataBases> intgr_SyncDataBases { get; set; }

        // Конструктор копирования
        public intgr_Stations(Datas.IStation item)
        {
            // Without a chain to the parameterless constructor, the three collections stay null
            // unless CopyFromHelper assigns them.
            CopyFrom(item);
        }

        //Реализация ICopyFrom<Station>
        public void CopyFrom(Datas.IStation item)
        {
            CopyFromHelper<Datas.IStation>.CopyFrom(this, item);
        }

    }
}
