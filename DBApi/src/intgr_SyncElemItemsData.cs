/*
 * Serializable record of one synced item pair inside a sync database. It stores the external
 * element id next to the library element id, with a timestamp and an int Md5 value for each side.
 * It is built from any ISyncElemItemData through CopyFromHelper. ToString prints both sides
 * compactly for logs.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System.Runtime.Serialization;
using NetHelpers;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class intgr_SyncElemItemsData : Datas.ISyncElemItemData, ICopyFrom<Datas.ISyncElemItemData>
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int SyncedDbId { get; set; }
        [DataMember]
        public string ExternalElemId { get; set; }
        [DataMember]
        public int SolrovanElemId { get; set; }
        [DataMember]
        public long ExternalElemTimestamp { get; set; }
        [DataMember]
        public long SolrovanElemTimestamp { get; set; }
        [DataMember]
        public int ExternalElemMd5 { get; set; }
        [DataMember]
        public int SolrovanElemMd5 { get; set; }

        public virtual intgr_SyncDataBases intgr_SyncDataBases { get; set; }
        /// <summary>
        /// PH is the library-side item this record points at via SolrovanElemId.
        /// </summary>
        public virtual PH PH { get; set; }

        // Конструктор копирования
        public intgr_SyncElemItemsData()
        {
        }
        public intgr_SyncElemItemsData(Datas.ISyncElemItemData item)
        {
            // Fields come entirely from CopyFromHelper. The navigation references are left to it
            // or to later assignment.
            CopyFrom(item);
        }

        //Реализация ICopyFrom<SyncElemItemData>
        public void CopyFrom(Datas.ISyncElemItemData item)
        {
            CopyFromHelper<Datas.ISyncElemItemData>.CopyFrom(this, item);
        }

        public override string ToString()
        {
            // Library side first, then external. Id 7, SolrovanElemId 42, md5 123, ts 1000,
            // external "abc", md5 456, ts 2000 gives "7-42:md5123/ts1000;abc:md5456/ts2000".
            return string.Format("{0}-{1}:md5{2}/ts{3};{4}:md5{5}/ts{6}", Id, SolrovanElemId, SolrovanElemMd5, SolrovanElemTimestamp, ExternalElemId, ExternalElemMd5, ExternalElemTimestamp);
        }
    }
}
