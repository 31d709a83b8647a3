/*
 * Describes what an adapter reports: a station, compared by value on UID and Title, and a
 * partition, an id with a name.
 */
using System;

namespace TORBEVIA.Integration.Base.Adapter
{
    public class StationInfo : IEquatable<StationInfo>
    {
        public string UID { get; set; }
        public string Title { get; set; }

        public StationInfo() { }

        public StationInfo(string uid, string title)
            : this()
        {
            UID = uid;
            Title = title;
        }

        public override string ToString()
        {
            return string.Format("Station: {0} - {1}", UID, Title);
        }

        /// <summary>
        /// Equal only when both UID and Title match as ordinal string comparisons. GetHashCode
        /// combines the same two fields, so equal stations hash alike.
        /// </summary>
        public bool Equals(StationInfo other)
        {
            return other != null && other.UID == UID && other.Title == Title;
        }

        public override int GetHashCode()
        {
            // A null UID or Title hashes as zero, consistent with Equals, which accepts
            // nulls.
            return (UID == null ? 0 : UID.GetHashCode()) + (Title == null ? 0 : Title.GetHashCode()) * 17;
        }
    }

    public struct PartitionInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
