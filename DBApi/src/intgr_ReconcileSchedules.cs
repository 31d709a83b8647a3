/*
 * Serializable link between a station and a schedule that implements IReconcileSchedule. It
 * records whether automatic reconciling is on, an optional OperationsLog entry and the id of the
 * last operation as text. The copy constructor and CopyFrom fill it from any IReconcileSchedule
 * through CopyFromHelper. The references to the schedule, station and log have no DataMember and
 * are not serialized.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System;
using System.Runtime.Serialization;
using NetHelpers;



namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class intgr_ReconcileSchedules : Datas.IReconcileSchedule, ICopyFrom<Datas.IReconcileSchedule>
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public int StationId { get; set; }
        [DataMember]
        public int ScheduleId { get; set; }
        [DataMember]
        public bool IsAutoReconcileEnabled { get; set; }
        [DataMember]
        public Nullable<int> LogId { get; set; }
        /// <summary>
        /// Stored as a string, so its value is kept as given, without numeric parsing.
        /// </summary>
        [DataMember]
        public string LastOperationId { get; set; }

        public virtual OperationsLog OperationsLog { get; set; }
        public virtual SCHEDULES SCHEDULES { get; set; }
        public virtual intgr_Stations intgr_Stations { get; set; }

        // Конструктор копирования
        public intgr_ReconcileSchedules()
        {
        }

        public intgr_ReconcileSchedules(Datas.IReconcileSchedule item)
        {
            // Fields come from CopyFromHelper. The parameterless constructor does nothing, so
            // skipping it here loses nothing.
            CopyFrom(item);
        }

        //Реализация ICopyFrom<ReconcileSchedule>
        public void CopyFrom(Datas.IReconcileSchedule item)
        {
            CopyFromHelper<Datas.IReconcileSchedule>.CopyFrom(this, item);
        }

    }
}
