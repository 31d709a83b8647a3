/*
 * Maps an external category id and an optional partition to an attribute value id within a synced
 * database.
 */
using NetHelpers;

namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface ISyncToAttrVals : ICopyFrom<ISyncToAttrVals>
  {
    int id { get; set; }
    int SyncedDbId { get; set; }
    int? ExternalPartition { get; set; }
    int attrval_id { get; set; }
    string ExternalCatID { get; set; }
  }
}
