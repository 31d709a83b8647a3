/*
 * Title and description shared by actions and trigger factories.
 */
using TORBEVIA.Core;
using TORBEVIA.Core.Persistent;

namespace TORBEVIA.Quartz.Scheduler
{
	public interface IDescription
	{
		string Title{get;}

		string Description{get;}
	}
}
