/*
 * Declares a task polled by TaskScheduler, which runs DoTask only while CanDo is true.
 */
namespace TORBEVIA.ScheduleManager
{
	public interface IMediaTaskItem
	{
		string TaskId { get; }
		bool CanDo { get; }
		bool OnceDo { get; }
		bool IsDo { get; }
		void DoTask();
	}
}
