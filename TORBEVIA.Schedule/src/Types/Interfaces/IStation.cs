/*
 * Describes a station by its data source id, UID and title.
 */
using NetHelpers;

namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface IStation : ICopyFrom<IStation>
  {
    int Id { get; set; }
    int DataSourceId { get; set; }
    string UID { get; set; }
    string Title { get; set; }
  }
}
