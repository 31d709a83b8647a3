/*
 * Declares the delegates and interfaces that describe schedule days on disk, their block and
 * air-time files, and the changes reported on them. A day manager looks up, adds and removes block
 * files per day and raises events for block file changes and schedule state. A media day lists one
 * day's block files and air-time file, can re-read its blocks and check them against day states,
 * and reports changes through MediaDayChanges. Each reported change pairs the old and new FileInfo
 * with their ids and edit operation info.
 */
using System.Collections.Generic;
using System.IO;
using TORBEVIA.ScheduleManager.Editor;


namespace TORBEVIA.ScheduleManager
{
	public delegate void CheckChanges();
	public delegate void DayFree(System.DateTime day);
	public delegate void HoldDayRemoveEvent(System.DateTime day);
}

namespace TORBEVIA.ScheduleManager.CatalogManager
{
	public delegate void BlockFileChanges(IFileInfoChanges changes);
	public delegate void FileChanged(List<IFileChange> fileChanges);
	public delegate void ScheduleStateChanges(Schedule.Types.MediaScheduleState scheduleState);
	/// <summary>
	/// One file change for a schedule date, holding the file and id both before and after the
	/// change.
	/// </summary>
	public interface IFileInfoChange
	{
		System.DateTime ScheduleDate { get; }
		System.IO.FileInfo NewItem { get; }
		System.IO.FileInfo OldItem { get; }
		EditOperationInfo OperationInfo { get; }
		string NewItemId { get; }
		string OldItemId { get; }
	}

	public interface IFileInfoChanges
	{
		List<IFileInfoChange> Items { get; }
	}

	public interface IMediaDayBase
	{
		System.DateTime Date { get; }
		System.IO.DirectoryInfo CurrentDirectory { get; }
	}

	/// <summary>
	/// Undefined is the zero value, so a field of this enum that is never assigned reads as
	/// Undefined.
	/// </summary>
	public enum FileTypeChange
	{
		Undefined = 0,
		BLK,
		FIX
	}


	public interface IMediaDayManager : System.IDisposable
	{
		event BlockFileChanges OnBlockFileChanges;
		event ScheduleStateChanges OnScheduleStateChanges;
		System.IO.DirectoryInfo DirectoryInfo { get; }

		IEnumerable<System.IO.FileInfo> GetBlockFiles(System.DateTime day);
		System.IO.FileInfo GetAirTimeFile(System.DateTime day);
		System.IO.FileInfo GetBlockFile(Schedule.Types.IMediaBlock mediaBlock);
		System.IO.FileInfo AddBlockFile(Schedule.Types.IMediaBlock mediaBlock);
		bool RemoveBlockFile(Schedule.Types.IMediaBlock mediaBlock);
		bool RemoveDay(System.DateTime day);
	}

	public interface IMediaDay : IMediaDayBase, System.IDisposable
	{
		event MediaDayChanges OnMediaDayChanges;
		System.Collections.Generic.IList<System.IO.FileInfo> MediaBlockFiles { get; }
		System.IO.FileInfo AirTimeFile { get; }
		FileInfo FindByName(string fileName);
		void ReadBlocks();
		void CheckChanges(List<Schedule.Types.IMediaScheduleDayState> dayStates);
		bool RemoveBlock(System.IO.FileInfo fileInfo);
	}

	public interface IFileChange
	{
		string FileName { get; }
		System.IO.WatcherChangeTypes ChangeType { get; }

	}

	/// <summary>
	/// Declared after IMediaDay uses it, which C# allows within a namespace.
	/// </summary>
	public delegate void MediaDayChanges(IFileInfoChanges changes);
}
