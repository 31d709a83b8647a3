/*
 * Serializable external data source that implements IDataSource. It is identified by UID and Title
 * and stores an adapter name and a connection string. It owns its stations, can point at an
 * OperationsLog entry through LogId, and can be built or refreshed from any IDataSource through
 * the shared copy helper.
 */
using Datas = TORBEVIA.Schedule.Types.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NetHelpers;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class intgr_DataSources : Datas.IDataSource, ICopyFrom<Datas.IDataSource>
    {
        public intgr_DataSources()
        {
            this.intgr_Stations = new HashSet<intgr_Stations>();
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string UID { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string AdapterName { get; set; }
        [DataMember]
        public string ConnectionString { get; set; }
        [DataMember]
        public Nullable<int> LogId { get; set; }

        public virtual OperationsLog OperationsLog { get; set; }
        public virtual ICollection<intgr_Stations> intgr_Stations { get; set; }

        // Конструктор копирования
        public intgr_DataSources(Datas.IDataSource item)
        {
            // This constructor does not chain to the parameterless one, so intgr_Stations stays
            // null unless the copy sets it.
            CopyFrom(item);
        }

        //Реализация ICopyFrom<DataSource>
        public void CopyFrom(Datas.IDataSource item)
        {
            // CopyFromHelper decides how fields are copied and how a null item is handled.
            CopyFromHelper<Datas.IDataSource>.CopyFrom(this, item);
        }

    }
}
