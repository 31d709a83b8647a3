/*
 * Describes one schedule edit operation as a data contract: title, reason, comment, where and by
 * whom it was made, and when. Properties have private setters, so values come only from the
 * constructors or from deserialization. EditOperationInfoExt adds the edited block id and the
 * in-block item id, and it can be built from an existing info while keeping that info's stamp.
 */
namespace TORBEVIA.ScheduleManager.Editor
{
    using System;
    using System.Runtime.Serialization;
    using Contracts;
    using System.ComponentModel.Composition;


    [DataContract]
    public class EditOperationInfo : IEditOperationInfo
    {
        [DataMember]
        public string Title { get; private set; }

        [DataMember]
        public string Reason { get; private set; }

        [DataMember]
        public string Comment { get; private set; }

        [DataMember]
        public string ComputerName { get; private set; }

        [DataMember]
        public string WindowsUserName { get; private set; }

        [DataMember]
        public string SolrovanUserName { get; private set; }

        [DataMember]
        public DateTime EventTime { get; private set; }

        /// <summary>
        /// Assigns every property exactly as given; no argument is checked or defaulted here.
        /// </summary>
        public EditOperationInfo(string title, string reason, string comment, string computerName, string windowsUserName, string solrovanUserName, DateTime eventTime)
        {
            Title = title;
            Reason = reason;
            Comment = comment;
            ComputerName = computerName;
            SolrovanUserName = solrovanUserName;
            EventTime = eventTime;
            WindowsUserName = windowsUserName;
        }

        /// <summary>
        /// The short form stamps the local machine, the local time and the name of the
        /// current user. Note that the user name is stored as WindowsUserName.
        /// </summary>
        public EditOperationInfo(string title, string reason, string comment = "", string solrovanUserName = "FentetorUserName")
            : this(title, reason, comment, Environment.MachineName, Environment.UserName, solrovanUserName, DateTime.Now)
        {
        }
    }

    [DataContract(Namespace="http://solrovan.ru")]
    public class EditOperationInfoExt : EditOperationInfo
    {
        /// <summary>
        /// Goes through the short base constructor, so this machine, the current user and the local
        /// time are stamped, and the comment is empty.
        /// </summary>
        public EditOperationInfoExt(String title, String reason)
            : base(title, reason, "", "FentetorUserName")
        {
        }

        /// <summary>
        /// Copies all seven base values, including the original machine, user names and time,
        /// instead of stamping new ones.
        /// </summary>
        public EditOperationInfoExt(EditOperationInfo info)
            : base(info.Title, info.Reason, info.Comment, info.ComputerName, info.WindowsUserName, info.SolrovanUserName, info.EventTime)
        { }

        [DataMember]
        public String BlockId { get; set; }

        [DataMember]
        public UInt32 ScheduleItemInBlockId { get; set; }
    }
}
