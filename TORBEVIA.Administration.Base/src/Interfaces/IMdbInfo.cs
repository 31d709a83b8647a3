/*
 * Exposes a partition type string and an archive flag.
 */
namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IMdbInfo
	{
		string PartitionType { get; }
		bool Archive { get; }
	}
}
