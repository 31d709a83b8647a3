/*
 * Maps an external field id to an internal field id for a station, with a flag for each sync
 * direction and read-only attribute details.
 */
using NetHelpers;
using System;

namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface IFieldMapping : ICopyFrom<IFieldMapping>
  {
    int Id { get; set; }
    int StationId { get; set; }
    string ExternalFieldId { get; set; }
    string SolrovanFieldId { get; set; }
    bool SyncToMdb { get; set; }
    bool SyncToExternal { get; set; }

    bool IsAttribute { get; }

    String AttributeDbName { get; }
  }
}
