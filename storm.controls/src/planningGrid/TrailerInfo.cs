using System;

namespace storm.controls.planningGrid
{
  /// <summary>
  /// Represents a single trailer.
  /// </summary>
  public struct TrailerInfo
  {
    /// <summary>
    /// The ID of the task. It should be set.
    /// </summary>
    public readonly int Id;
    /// <summary>
    /// The version of the task. If not null, the task is assumed to be an output task.
    /// </summary>
    public readonly int? Version;
    /// <summary>
    /// Whether or not the session/version is released. If null, it's not known. If not null, the task is assumed to be an output task.
    /// </summary>
    public readonly bool? Released;
    /// <summary>
    /// True if it's a bonus trailer, false if not.
    /// </summary>
    public readonly bool Bonus;

    /// <summary>
    /// The number of this trailer. It should start at either 0 or 1, and not skip any numbers - unless it's infinity, of course.
    /// </summary>
    public readonly int PlacementNum;

    /// <summary>
    /// The reference item number for this conent item.
    /// </summary>
    public readonly int ReferenceItemNumber;

    /// <summary>
    /// Determines whether to use alphabetical ID's instead of numerical.
    /// </summary>
    private readonly bool IsAlphaInd;

    public TrailerInfo(int id, int? version, bool? released, bool bonus, int placement, int ReferenceItemNumber, bool alpha)
    {
      Id = id;
      Version = version;
      Released = released;
      Bonus = bonus;
      PlacementNum = placement;
      this.ReferenceItemNumber = ReferenceItemNumber;
      IsAlphaInd = alpha;
    }

    /// <summary>
    /// Compares every field except IsAlphaInd, so two trailers that differ only in label style are
    /// equal.
    /// </summary>
    public static bool operator ==(TrailerInfo a, TrailerInfo b)
    {
      if (ReferenceEquals(a, b)) { return true; }
      if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) { return false; }
      if (a.Id != b.Id) { return false; }
      if (a.Version != b.Version) { return false; }
      if (a.Released != b.Released) { return false; }
      if (a.Bonus != b.Bonus) { return false; }
      if (a.PlacementNum != b.PlacementNum) { return false; }
      if (a.ReferenceItemNumber != b.ReferenceItemNumber) { return false; }
      return true;
    }

    public static bool operator !=(TrailerInfo a, TrailerInfo b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return (obj is TrailerInfo) && ((TrailerInfo)obj == this);
    }
    /// <summary>
    /// Only Id, Version, Released and Bonus feed the hash. Values that are equal under == still
    /// hash the same.
    /// </summary>
    public override int GetHashCode()
    {
      int releasedHash = Released == null ? 94372 : (Released.Value ? 221763 : 93862);
      int versionHash = Version == null ? 293872 : Version.Value;
      int bonusHash = Bonus ? 9837453 : 412985;

      return Id ^ (releasedHash << 8) ^ (releasedHash >> 24) ^ (versionHash << 16) ^ (versionHash >> 16) ^ (bonusHash << 24) ^ (bonusHash >> 8) ^ 39847298;
    }

    /// <summary>
    /// Alphabetic labels start at "A" for Id 0. Numeric labels are one-based, so Id 0 shows "1" and
    /// Id 4 shows "5".
    /// </summary>
    public string GetIdentifier() { return IsAlphaInd ? Alphabet.GetAlpha(Id) : (Id + 1).ToString(); }
  }

  /// <summary>
  /// An immutable, finite, unordered list of trailers.
  /// </summary>
  public class TrailerArray : System.Collections.Generic.IEnumerable<TrailerInfo>
  {
    private readonly TrailerInfo[] trailers;

    /// <summary>
    /// Copies the items into a private array, so later changes to the source sequence do not affect
    /// this instance.
    /// </summary>
    public TrailerArray(System.Collections.Generic.IEnumerable<TrailerInfo> trailers)
    {
      this.trailers = new System.Collections.Generic.List<TrailerInfo>(trailers).ToArray();
    }

    /// <summary>
    /// Compares position by position, so the same trailers in a different order are not equal.
    /// </summary>
    public static bool operator ==(TrailerArray a, TrailerArray b)
    {
      if (ReferenceEquals(a, b)) { return true; }
      if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) { return false; }
      if (a.trailers.Length != b.trailers.Length) { return false; }
      for (int i = 0; i < a.trailers.Length; i++)
      {
        if (a.trailers[i] != b.trailers[i]) { return false; }
      }
      return true;
    }

    public static bool operator !=(TrailerArray a, TrailerArray b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      if (!(obj is TrailerArray)) { return false; }
      return this == (TrailerArray)obj;
    }

    private int hash;
    private bool needHash = true;

    /// <summary>
    /// Caching is valid because the array never changes after construction. An empty array hashes
    /// to 0.
    /// </summary>
    public override int GetHashCode()
    {
      if (needHash)
      {
        needHash = false;
        hash = 0;
        foreach (TrailerInfo info in trailers)
        {
          hash = (hash >> 2) ^ (hash << 30) ^ info.GetHashCode() ^ 529385729;
        }
      }
      return hash;
    }

    #region IEnumerable<TrailerInfo> Members

    public int Count { get { return trailers.Length; } }

    public System.Collections.Generic.IEnumerator<TrailerInfo> GetEnumerator()
    {
      return ((System.Collections.Generic.IEnumerable<TrailerInfo>)trailers).GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }
}
