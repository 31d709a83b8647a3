using System;

namespace TORBEVIA.Integration.Base.Adapter
{
    /// <summary>
    /// Equality compares both UID and Title, so two entries with the same UID but different titles
    /// are distinct.
    /// </summary>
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

        public bool Equals(StationInfo other)
        {
            // String == compares by value and is null-safe, so null UID or Title still compare.
            return other != null && other.UID == UID && other.Title == Title;
        }

        public override int GetHashCode()
        {
            // Throws NullReferenceException when UID or Title is null, even though Equals accepts
            // nulls.
            return UID.GetHashCode() + Title.GetHashCode() * 17;
        }
    }

    public struct PartitionInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
