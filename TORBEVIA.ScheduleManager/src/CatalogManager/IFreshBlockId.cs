/*
 * Declares a contract exposing only a block id as a string.
 */
namespace TORBEVIA.ScheduleManager.CatalogManager
{
	public interface IFreshBlockId
	{
		string BlockId { get; }
	}
}
