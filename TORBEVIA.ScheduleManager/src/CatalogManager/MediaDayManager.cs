/*
 * Caches one MediaDay per date over a catalog directory, reads a day's block files on first
 * request, and hands out, adds and removes block files through those days. Change events from each
 * cached day are passed on as OnBlockFileChanges. A catalog checker task registered with the
 * scheduler calls CheckChanges. That method tests whether the directory is reachable, lets each
 * cached day report file changes, and raises OnScheduleStateChanges when reachability changed or a
 * day reported something.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.IO;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Core;
using D3API.Common.Generic;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
	public class MediaDayManager : IMediaDayManager
	{
		/// <summary>
		/// Lookups take the first entry whose Date matches, using a linear scan.
		/// </summary>
		private ThreadSafeList<IMediaDay> mediaDays = new ThreadSafeList<IMediaDay>();

		private CheckState currentScheduleState = CheckState.Available;
		private DirectoryInfo directoryInfo;

		/// <summary>
		/// The checker task reaches CheckChanges through OnCheckChanges, so state and file changes
		/// are reported only when the scheduler runs it.
		/// </summary>
		public MediaDayManager(TaskScheduler taskScheduler, string path)
		{
			this.directoryInfo = new DirectoryInfo(path);
			var task = new CatalogCheckerTask();
			task.OnCheckChanges += CheckChanges;
			taskScheduler.AddTask(task);
			MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info, string.Format("Catalog path:{0}", path), "Create MediaDayManager");
		}

		public DirectoryInfo DirectoryInfo
		{
			get { return this.directoryInfo; }
		}

		/// <summary>
		/// A day not yet cached is created, read from disk, subscribed and cached before its file
		/// list is returned.
		/// </summary>
		public IEnumerable<FileInfo> GetBlockFiles(DateTime day)
		{
			var mediaDay = mediaDays.FirstOrDefault(x => x.Date == day);
			if (mediaDay != null)
			{
				return mediaDay.MediaBlockFiles;
			}
			mediaDay = new MediaDay(day, directoryInfo);
			mediaDay.ReadBlocks();
			SubscribeEvents(mediaDay);
			mediaDays.Add(mediaDay);
			return mediaDay.MediaBlockFiles;


		}

		/// <summary>
		/// Like GetBlockFiles, this loads and caches the day if needed, so either call leaves the
		/// day cached.
		/// </summary>
		public FileInfo GetAirTimeFile(DateTime day)
		{
			var mediaDay = mediaDays.FirstOrDefault(x => x.Date == day);
			if (mediaDay != null)
			{
				return mediaDay.AirTimeFile;
			}
			mediaDay = new MediaDay(day, directoryInfo);
			mediaDay.ReadBlocks();
			SubscribeEvents(mediaDay);
			mediaDays.Add(mediaDay);
			return mediaDay.AirTimeFile;
		}

		public FileInfo GetBlockFile(IMediaBlock mediaBlock)
		{
			// Only cached days are searched; a block whose day was never loaded gets a logged
			// warning and null. The file name is ShortId plus .blk.
			var mediaDay = mediaDays.FirstOrDefault(x => x.Date == mediaBlock.StartTime.Date);
			if (mediaDay == null)
			{
				MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Warning,
					string.Format("Can`t find block media day by date:{0}", mediaBlock.StartTime.Date),
					"GetBlockFile");
				return null;
			}
			return mediaDay.FindByName(string.Format("{0}.blk", mediaBlock.ShortId));
		}

		/// <summary>
		/// A new day created here is not read from disk, unlike GetBlockFiles. The file is listed
		/// before the editor writes it, so the watcher's report of it is known as this program's own.
		/// </summary>
		public FileInfo AddBlockFile(IMediaBlock mediaBlock)
		{
			var day = mediaBlock.StartTime.Date;
			var md = mediaDays.FirstOrDefault(x => x.Date == mediaBlock.StartTime.Date);
			if (md == null)
			{
				md = new MediaDay(day, directoryInfo);
				SubscribeEvents(md);
				mediaDays.Add(md);
			}
			string shortId = BlockFileIdGenerator.Generate();
			// The name is a fresh random hex id, not the block's ShortId, and the path is joined
			// with a backslash.
			var newFile = SafeFileAccess.CreateFileInfo(string.Format("{0}\\{1}.blk", md.CurrentDirectory.FullName, shortId));
			// When CreateFileInfo returns null, nothing is listed and null goes back to the
			// caller.
			if(newFile != null)
				md.MediaBlockFiles.Add(newFile);
			return newFile;
		}

		public bool RemoveBlockFile(IMediaBlock mediaBlock)
		{
			var md = mediaDays.FirstOrDefault(x => x.Date == mediaBlock.StartTime.Date);
			if (md == null)
			{
				return false;
			}
			var fi = md.FindByName(string.Format("{0}.blk", mediaBlock.ShortId));
			if (fi == null)
			{
				return false;
			}
			return md.RemoveBlock(fi);
		}



		public bool RemoveDay(DateTime day)
		{
			var md = mediaDays.FirstOrDefault(x => x.Date == day);
			// Events are detached first, and the finally disposes a found day whether or not
			// Remove succeeded.
			try
			{
				if (md == null)
				{
					return false;
				}
				UnsubscribeEvents(md);
				return mediaDays.Remove(md);
			}
			finally
			{
				if (md != null)
				{
					md.Dispose();
				}
			}
		}

		private void CheckChanges()
		{
			var state = FileAvailableCheck.Check(this.directoryInfo.FullName);
			// While the directory stays unreachable, days are not polled at all; e.g. NotAvailable
			// followed by NotAvailable returns here.
			if (state == currentScheduleState && state == CheckState.NotAvailable)
			{
				return;
			}
			var mediaScheduleState = new MediaScheduleState();
			mediaScheduleState.ScheduleState = state;
			switch (state)
			{
				case CheckState.Available:
					{
						mediaScheduleState.MessageText = string.Format("Access to directory {0} is available", this.directoryInfo.FullName);
					}
					break;
				case CheckState.NotAvailable:
					{
						mediaScheduleState.MessageText = string.Format("Access to directory {0} is not available", this.directoryInfo.FullName);
					}
					break;
				default:
					break;
			}
			// Iterates a snapshot, so days that other calls add or remove during the check do not
			// disturb the loop.
			var copy = new List<IMediaDay>(mediaDays.ToArray());
			foreach (var mediaDay in copy)
			{
				mediaDay.CheckChanges(mediaScheduleState.MediaDayStates);
			}
			// No event fires when reachability is unchanged and no day reported changes, e.g.
			// Available then Available with nothing new on disk. Otherwise the event fires before
			// currentScheduleState is updated.
			if (currentScheduleState == state && mediaScheduleState.MediaDayStates.Count == 0)
			{
				return;
			}
			if (OnScheduleStateChanges != null)
			{
				OnScheduleStateChanges(mediaScheduleState);
			}
			currentScheduleState = state;
		}

		private void SubscribeEvents(IMediaDay mediaDay)
		{
			mediaDay.OnMediaDayChanges += OnMediaDayChanges;
		}

		private void UnsubscribeEvents(IMediaDay mediaDay)
		{
			mediaDay.OnMediaDayChanges -= OnMediaDayChanges;
		}

		private void OnMediaDayChanges(IFileInfoChanges changes)
		{
			if (OnBlockFileChanges != null)
			{
				OnBlockFileChanges(changes);
			}
		}

		public event BlockFileChanges OnBlockFileChanges;

		public event ScheduleStateChanges OnScheduleStateChanges;

		private void EraseMediaDays()
		{
			foreach (var mediaDay in mediaDays)
			{
				UnsubscribeEvents(mediaDay);
				mediaDay.Dispose();
			}
			mediaDays.Clear();
		}

		public void Dispose()
		{
			EraseMediaDays();
		}
	}
}
