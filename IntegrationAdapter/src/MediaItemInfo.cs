/*
 * Holds a media item's identifiers, timestamp, deletion flag and partition, optionally linked to
 * an IDataBaseItem that takes over partition reads and writes. Id gives a numeric view of UID, and
 * Clone also copies the linked database item.
 */
using System;
using TORBEVIA.Schedule.Types;
using NetHelpers;

namespace IntegrationAdapter
{
    using System;

    public class MediaItemInfo : ICloneable
    {
        public string UID { get; set; }
        public string SecondaryUID { get; set; }
        public long Timestamp { get; set; }
        public bool Deleted { get; set; }

        public PartitionEnum PartitionType
        {
            // With a linked item, reads use its Partition and writes its PartitionType; otherwise
            // the plain Partition field is used.
            get { return DataBaseItem != null ? DataBaseItem.Partition : (PartitionEnum)Partition; }
            set { if (DataBaseItem != null) DataBaseItem.PartitionType = (int)value; else Partition = (int)value; }
        }

        public IDataBaseItem DataBaseItem { get; set; }
        public int Id
        {
            get
            {
                // "42" gives 42; a null or non-numeric UID throws.
                return Int32.Parse(UID);
            }
            set
            {
                UID = value.ToString();
            }
        }

        public int Partition { get; set; }

        public IMediaItem MediaItem
        {
            // Throws when DataBaseItem is null.
            get { return DataBaseItem.MediaItem; }
        }


        public MediaItemInfo(string uid, string secondary_uid, long timestamp, bool deleted, PartitionEnum partition_type, IDataBaseItem db_item = null)
        {
            UID = uid;
            SecondaryUID = secondary_uid;
            Timestamp = timestamp;
            Deleted = deleted;
            // DataBaseItem is still null here, so the value goes to Partition even when db_item is
            // given.
            PartitionType = partition_type;
            DataBaseItem = db_item;

        }

        public MediaItemInfo(string uid)
        {
            UID = uid;
        }

        public MediaItemInfo()
        {
        }

        public object Clone()
        {
            MediaItemInfo c = (MediaItemInfo)this.MemberwiseClone();
            // The linked item must implement ICloneable or the cast throws.
            c.DataBaseItem = this.DataBaseItem != null ? (IDataBaseItem)((ICloneable)this.DataBaseItem).Clone() : null;
            return c;
        }

        public override string ToString()
        {
            // The title prefix appears only when both the database item and its media item exist.
            return
                (DataBaseItem != null && MediaItem != null ? "Title: " + MediaItem + ", " : String.Empty) +
                String.Format("ID_Number: {0}, " +
                "UID: {1}, " +
                "Partition: {2}, " +
                "Timestamp: {3}, " +
                "Deleted: {4}",
                SecondaryUID,
                UID,
                PartitionType.GetDisplayName(),
                Timestamp,
                Deleted
                );
        }


    }

}
