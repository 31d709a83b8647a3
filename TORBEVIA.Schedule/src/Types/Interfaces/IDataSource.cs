/*
 * Describes a data source by ids, title, adapter name and connection string, and can be copied
 * from another IDataSource.
 */
using NetHelpers;

namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface IDataSource : ICopyFrom<IDataSource>
  {
    int Id { get; set; }
    string UID { get; set; }
    string Title { get; set; }
    string AdapterName { get; set; }
    string ConnectionString { get; set; }
  }
}
