namespace TORBEVIA.Schedule.Types
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Класс описывающий основые параметры расписания эфирной трансляции 
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru")]
    public class MediaScheduleInfo : IMediaScheduleInfo
    {
        /// <summary>
        /// идентификатор расписания
        /// </summary>
        private String id = string.Empty;
        /// <summary>
        /// Both fields start as empty strings so ToString never prints null for a default instance.
        /// </summary>
        private String name = string.Empty;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public MediaScheduleInfo()
        {
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="schedInfo">Информация о расписании</param>
        public MediaScheduleInfo(IMediaSchedule schedInfo)
        {
            this.Id = schedInfo.Id;
            this.Name = schedInfo.Name;
        }

        /// <summary>
        /// Идентификатор расписания
        /// </summary>
        [DataMember]
        public String Id { get => id; set => id = value; }

        /// <summary>
        /// Название расписания
        /// </summary>
        [DataMember]
        public String Name { get => name; set => name = value; }

        public override string ToString()
        {
            return string.Format("Id: {0}, Name: {1}", id, name);
        }
    }
}
