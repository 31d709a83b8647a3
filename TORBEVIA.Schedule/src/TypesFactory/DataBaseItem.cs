/*
 * Database record for a media item: identity, creation and modification times, partition type,
 * archive flag and timestamps, most of them data members and some mapped to store paths. It owns a
 * MediaItem that Clone copies deeply. Partition is derived on every read. As a property builder,
 * it passes the item's property storage to ScheduleItem.ConstructLayout.
 */
namespace TORBEVIA.Schedule.TypesFactory
{
    using System;
    using System.Xml.Serialization;
    using TORBEVIA.Media;
    using TORBEVIA.Schedule.Types;
    using System.Runtime.Serialization;
    using Contracts.Settings;

    
    [DataContract(Namespace ="http://solrovan.ru")]    
    public class DataBaseItem : IDataBaseItem, ICloneable, Contracts.Settings.IPropertyBuilder
    {
        [DataMember] private int identity;
        [DataMember] private DateTime modifycationTime;
        [DataMember] private DateTime creationTime;
        [DataMember] private MediaItem mediaItem;

        internal DataBaseItem() { }

        //used in the factory only
        internal DataBaseItem(IMediaItem media_item = null)
        {
            MediaItem = media_item;
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/Type")]
        public Int32 PartitionType { get; set; }

        public TORBEVIA.Schedule.Types.PartitionEnum Partition { get { return TORBEVIA.Schedule.Types.DataBaseItemExtension.GetPartitionEnum(this); } }

        [D2StorePath("ELEM/FONO_INFO/dbID")]
        [DataMember]
        public Int32 Identity { get { return identity; } set { identity = value; } }

        [DataMember]
        public DateTime ModifycationTime { get { return modifycationTime; } set { modifycationTime = value; } }

        [DataMember]
        public DateTime CreationTime { get { return creationTime; } set { creationTime = value; } }

        /// <summary>
        /// The as cast stores null for any IMediaItem that is not a MediaItem.
        /// </summary>
        public IMediaItem MediaItem { get { return mediaItem; } set { mediaItem = value as MediaItem; } }

		[D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/Archive", 0)]
        [DataMember]
        public Int32 Archive { get; set; }

        /// <summary>
        /// Exposes ModifycationTime as a Windows file time in UTC. An unset time reads as 0 instead
        /// of being converted, and the stored value is treated as UTC whatever its kind.
        /// </summary>
        [D2StorePath("ELEM/DB_ModifyDT")]
        public Int64 D2ModifycationTime {
            get {
                if (ModifycationTime == default(DateTime))
                    return 0;
                DateTime t = DateTime.SpecifyKind(ModifycationTime, DateTimeKind.Utc);
                return t.ToFileTimeUtc();                
            }
            // Writing 0 sets ModifycationTime to the file-time epoch rather than
            // default(DateTime), though the getter still returns 0 for that value.
            set { ModifycationTime =  DateTime.FromFileTimeUtc(value);
            }
        }

        [DataMember]
        public Byte[] TmStamp { get; set; }

        [DataMember]
        public Int64? DdbTmStamp { get; set; }

        [DataMember]
        public Int32 JM_pos { get; set; }

        [DataMember]
        public Int32 Deleted { get; set; }        

        // Implementation of ICloneable
        public object Clone()
        {
            DataBaseItem copy = (DataBaseItem) this.MemberwiseClone();
            // MemberwiseClone shares reference members such as the TmStamp array, so only
            // MediaItem gets its own copy.
            if (MediaItem != null) copy.MediaItem = (MediaItem) ((ICloneable) MediaItem).Clone();
            return copy;
        }

        public override string ToString() {
            if (MediaItem == null || MediaItem.MediaInfo == null)
                return String.Format("DbId: {0}",Identity);
            return String.Format("DbId: {0}, ID_Number: {1}, {2}", Identity, MediaItem.MediaInfo.ID_Number, MediaItem);
        }

        public IPropertyLayout Build(object context, IPropertyLayout src)
        {
            if (MediaItem == null || MediaItem.PropertyStorage  == null)
                return src;
            // MT_UNDEFINED is passed on as a null partition. Without a media item or its property
            // storage, the incoming layout is returned unchanged.
            return ScheduleItem.ConstructLayout(src, context, MediaItem.PropertyStorage, Partition == PartitionEnum.MT_UNDEFINED ? null : (PartitionEnum?)Partition, true);
        }
    }
}
