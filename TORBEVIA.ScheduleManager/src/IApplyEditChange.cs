/*
 * Declares a contract that applies a change through a block editor and returns a schedule
 * difference.
 */
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager
{
	public interface IApplyEditChange
	{
		IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor);
	}
}
