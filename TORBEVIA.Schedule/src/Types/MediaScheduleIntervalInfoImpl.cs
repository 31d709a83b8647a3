namespace TORBEVIA.Schedule.Types
{
    using PlayerContract;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// Реализация интерфейса информации об интервале расписания для передачи через вёрткт, задействовать только для передачи.
    /// Не передает элементы расписания.
    /// </summary>
    public class MediaScheduleIntervalInfoImpl : IMediaScheduleIntervalInfo
    {
        /// <summary>
        /// Идентификатор интервала.
        /// </summary>
        public String Id { get; set; }
        /// <summary>
        /// Идентификатор расписания.
        /// </summary>
        public String ScheduleId { get; set; }
        /// <summary>
        /// Дата начала интервала.
        /// </summary>
        public DateTime BeginDate { get; set; }
        /// <summary>
        /// Дата окончания интервала.
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Блоки расписания трансляции.
        /// </summary>
        public IEnumerable<IMediaBlock> Blocks { get; set; }

        public MediaScheduleIntervalInfoImpl()
        {
        }
    }

    /// <summary>
    /// Класс информации об интервале
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru")]
    public class MediaScheduleIntervalInfo : IWcfMediaScheduleIntervalInfo
    {
        private String intervalId;
        private String scheduleId;
        private DateTime intervalBegin;
        private DateTime intervalEnd;
        /// <summary>
        /// Holds only block identifiers; block contents are not carried over the wire.
        /// </summary>
        private List<MediaBlockInfo> blockInfo = new List<MediaBlockInfo>();

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public MediaScheduleIntervalInfo()
        {
        }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="info">Информация об интервале</param>
        public MediaScheduleIntervalInfo(IMediaScheduleIntervalInfo info)
        {
            intervalId = info.Id;
            scheduleId = info.ScheduleId;
            intervalBegin = info.BeginDate;
            intervalEnd = info.EndDate;
            // Blocks must be non-null or the constructor throws.
            foreach (var block in info.Blocks)
            {
                blockInfo.Add(new MediaBlockInfo(block.Id));
            }
        }

        /// <summary>
        /// Идентификатор интервала.
        /// </summary>
        [DataMember]
        public String Id
        {
            get { return intervalId; }
            set { intervalId = value; }
        }

        /// <summary>
        /// Идентификатор расписания.
        /// </summary>
        [DataMember]
        public String ScheduleId
        {
            get { return scheduleId; }
            set { scheduleId = value; }
        }

        /// <summary>
        /// Дата начала интервала.
        /// </summary>
        [DataMember]
        public DateTime BeginDate
        {
            get { return intervalBegin; }
            set { intervalBegin = value; }
        }

        /// <summary>
        /// Дата окончания интервала.
        /// </summary>
        [DataMember]
        public DateTime EndDate
        {
            get { return intervalEnd; }
            set { intervalEnd = value; }
        }

        /// <summary>
        /// Информация о блоках. Реализовано как блоки не содержат содержимого, но иденитифицируемы.
        /// </summary>
        [DataMember]
        public IEnumerable<MediaBlockInfo> BlockInfo
        {
            get { return blockInfo; }
            // The value is copied into a new list so later changes to the caller's collection do
            // not affect this object; null throws.
            set { blockInfo = new List<MediaBlockInfo>(value); }
        }
    }
}
