/*
 * Serializable log entry that implements IOperationLog, holding a time, a numeric State and a
 * result text. Data sources, reconcile schedules and sync databases refer to it through their
 * LogId and link back through the collections here.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    
    public class OperationsLog : Datas.IOperationLog
    {
        /// <summary>
        /// Empty sets let a new entry gather linked records without null checks. The collections
        /// carry no DataMember, so they never leave the process through serialization.
        /// </summary>
        public OperationsLog()
        {
            this.intgr_DataSources = new HashSet<intgr_DataSources>();
            this.intgr_ReconcileSchedules = new HashSet<intgr_ReconcileSchedules>();
            this.intgr_SyncDataBases = new HashSet<intgr_SyncDataBases>();
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public System.DateTime Time { get; set; }
        [DataMember]
        public int State { get; set; }
        [DataMember]
        public string ResultText { get; set; }

        public virtual ICollection<intgr_DataSources> intgr_DataSources { get; set; }
        public virtual ICollection<intgr_ReconcileSchedules> intgr_ReconcileSchedules { get; set; }
        public virtual ICollection<intgr_SyncDataBases> intgr_SyncDataBases { get; set; }
    }
}
