/*
 * Pairs an external element with an internal one inside a synced database. It keeps each side's
 * timestamp as a long and its Md5 value as an int.
 */
using NetHelpers;

namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface ISyncElemItemData : ICopyFrom<ISyncElemItemData>
  {
    int Id { get; set; }
    int SyncedDbId { get; set; }
    string ExternalElemId { get; set; }
    int SolrovanElemId { get; set; }
    long ExternalElemTimestamp { get; set; }
    long SolrovanElemTimestamp { get; set; }
    int ExternalElemMd5 { get; set; }
    int SolrovanElemMd5 { get; set; }
  }
}
