/*
 * Serializable sync settings for one station, implementing ISyncDataBase. It holds the auto-sync
 * switch and timeout, the last synced stamps on both sides, a PostFix text and an optional log
 * link. The per-category mappings and the per-item sync records hang off it. Instances can be
 * created from any ISyncDataBase through CopyFromHelper.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NetHelpers;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class intgr_SyncDataBases : Datas.ISyncDataBase, ICopyFrom<Datas.ISyncDataBase>
    {
        public intgr_SyncDataBases()
        {
            this.intgr_SyncToAttrVals = new HashSet<intgr_SyncToAttrVals>();
            this.intgr_SyncElemItemsData = new HashSet<intgr_SyncElemItemsData>();
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int StationId { get; set; }
        [DataMember]
        public bool IsAutoSyncEnabled { get; set; }
        [DataMember]
        public int AutoSyncTimeout { get; set; }
        /// <summary>
        /// Nullable on both sides, so null can mark a side that has no recorded stamp yet, as
        /// opposed to a stored zero.
        /// </summary>
        [DataMember]
        public Nullable<long> LastSyncedStamp { get; set; }
        [DataMember]
        public Nullable<int> LogId { get; set; }
        [DataMember]
        public Nullable<long> LastExternalSyncedStamp { get; set; }
        [DataMember]
        public string PostFix { get; set; }

        public virtual intgr_Stations intgr_Stations { get; set; }
        public virtual OperationsLog OperationsLog { get; set; }
        public virtual ICollection<intgr_SyncToAttrVals> intgr_SyncToAttrVals { get; set; }
        public virtual ICollection<intgr_SyncElemItemsData> intgr_SyncElemItemsData { get; set; }

        // Конструктор копирования
        public intgr_SyncDataBases(Datas.ISyncDataBase item)
        {
            // The two collections stay null after this constructor unless CopyFromHelper sets
            // them, because the parameterless constructor does not run.
            CopyFrom(item);
        }

        //Реализация ICopyFrom<SyncDataBase>
        public void CopyFrom(Datas.ISyncDataBase item)
        {
            CopyFromHelper<Datas.ISyncDataBase>.CopyFrom(this, item);
        }


    }
}
