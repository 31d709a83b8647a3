/*
 * Appends a text record of each media schedule block edit to an edit log file in that block's day
 * folder. ScheduleChanged maps each changed block to that file and calls WriteLog. WriteLog wraps
 * the edit in a QueueLogItem and hands it to a shared queue, which runs ProcessItem on each item
 * in the background. ProcessItem builds the text from the item plus a block header and appends it
 * to the file. Dispose blocks further writes, waits briefly for queued work, then cancels the
 * token the queue processing shares.
 */
using System;
using BELTEZO;
using TORBEVIA.Core;
using D3API.Common.Generic;
using TORBEVIA.Schedule.Types;
using NetHelpers.Unix;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Contracts;
using NetObjectsComparer.Differences;
using DifferenceObject = NetObjectsComparer.Differences.DifferenceObject;
using EditLogger.QueueLog;

namespace EditLogger
{
	[Export(typeof(IEditLogger))]
	[Export(typeof(IMediaScheduleChange))]
	public class EditLoggerImplementation : IEditLogger, IDisposable, IMediaScheduleChange
	{
		/// <summary>
		/// Every block starting on the same day writes to this one file in that day's folder.
		/// </summary>
		private const string EditLoggerName = "EDIT_LOG.txt";

		/// <summary>
		/// QueueLogItem uses this too, so block times and event times share one
		/// millisecond-precision layout.
		/// </summary>
		public const string DateTimeFormat = "yyyy-MM-dd, HH:mm:ss.fff";

		/// <summary>
		/// Latest task from the queue helper, which Flush waits on; it stays null until the first
		/// WriteLog.
		/// </summary>
		private Task _workTask;
		private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
		private readonly ThreadSafeList<QueueLogItem> _queue = new ThreadSafeList<QueueLogItem>();
		private readonly Encoding DefEncodingToWrite = Encoding.Default;
		/// <summary>
		/// Set only by Dispose; after that WriteLog throws.
		/// </summary>
		private bool isStopped;
		
		private IDebugLogStream debugLogStream;

		[ImportingConstructor]
		public EditLoggerImplementation(IDebugLog debug_log)
		{
			if (debug_log == null)
			{
				throw new ArgumentNullException();
			}

			debugLogStream = debug_log.GetStream(GetType().Name);
		}

		public void WriteLog(object oldObject, object currentObject, IEditOperationInfo info, string fileName)
		{
			if (isStopped)
			{
				throw new InvalidOperationException("WriteLog method can't work when EditLoggerImplementation is disposed!");
			}

			QueueLogItem queueItem = new QueueLogItem(oldObject, currentObject, info, fileName);
			// If the helper returns null, the previous task is kept so Flush still has something
			// to wait on.
			this._workTask = ConcurrentQueueTask.AddAndDoAsync(_queue, queueItem, ProcessItem,
			                                                   this._cancellationTokenSource.Token) ?? this._workTask;
		}
		
		public void ScheduleChanging(IMediaSchedule schedule, IMediaScheduleDif diff)
		{
		}

		public void ScheduleChanged(IMediaSchedule schedule, IMediaScheduleDif diff)
		{
			IMediaSchedulePath mediaSchedulePath = schedule as IMediaSchedulePath;
			if (mediaSchedulePath == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(mediaSchedulePath.Path))
			{
				return;
			}

			DirectoryInfo scheduleDir = new DirectoryInfo(mediaSchedulePath.Path);

			foreach (IMediaBlockDif dif in diff.ChangedBlocks)
			{
				IMediaBlock mediaBlock = dif.NewItem as IMediaBlock;
				if (mediaBlock == null)
				{
					continue;
				}

				// The folder is matched by the block's start date in year-month-day form, looked
				// up directly under the schedule path. Nothing is created here, so a block whose
				// day folder is missing is not logged.
				string blockDirName = mediaBlock.StartTime.ToString("yyyy-MM-dd");
				DirectoryInfo blockDirInfo = scheduleDir.EnumerateDirectories(blockDirName, SearchOption.TopDirectoryOnly).
					FirstOrDefault();

				if (blockDirInfo == null)
				{
					continue;
				}

				string editFilePath = Path.Combine(blockDirInfo.FullName, EditLoggerName);

				this.WriteLog(dif.OldItem, dif.NewItem, dif.EditOperationInfo, editFilePath);
			}
		}

		private void ProcessItem(QueueLogItem qItem)
		{
			// The header is null unless the old object is a media block, and BuildLogString then
			// leaves it out.
			string log_string = qItem.BuildLogString(GetHeaderStrings(qItem));
			if (string.IsNullOrEmpty(log_string))
			{
				return;
			}

			// SafeAddContentToFile has already logged the exception, so this entry adds the text
			// that was lost.
			if (!this.SafeAddContentToFile(log_string, qItem.FileName))
			{
				this.debugLogStream.Write(LogLevelEnum.Error, string.Format("Some problem with logging edits {0} to file {1}",
					log_string, qItem.FileName), "ProcessItem");
			}
		}

		private bool SafeAddContentToFile(string content, string fullPath)
		{
			try
			{
				byte[] content_bytes = this.DefEncodingToWrite.GetBytes(content);

				SimpleProtectedFile.WriteContentToEnd(fullPath, content_bytes);
			}
			catch(Exception e)
			{
				debugLogStream.WriteException(e, null, "SafeAddContentToFile");
				return false;
			}

			return true;
		}

		private string GetHeaderStrings(QueueLogItem item)
		{
			if (!(item.OldObject is IMediaBlock))
			{
				return null;
			}

			IMediaBlock mb = item.OldObject as IMediaBlock;

			StringBuilder sb = StringBuilderCache.Acquire();
			sb.Append("Block time: ");
			sb.AppendFormat("{0:" + EditLoggerImplementation.DateTimeFormat + "}", mb.StartTime);
			sb.Append("\nBlock id: ");
			sb.Append(mb.UID);

			return StringBuilderCache.GetStringAndRelease(sb);
		}
		
		public void Dispose()
		{
			if (this.isStopped)
			{
				return;
			}

			// The flag is set before flushing so no new items are queued during the wait. The wait
			// is capped at five seconds, and cancellation follows either way.
			this.isStopped = true;
			this.Flush(TimeSpan.FromSeconds(5));

			using (this._cancellationTokenSource)
			{
				this._cancellationTokenSource.Cancel();
			}
		}
		
		public void Flush(TimeSpan timeout)
		{
			if (this._workTask == null)
			{
				return;
			}

			// The result of Wait is ignored, so a timeout is not reported.
			this._workTask.Wait(timeout);
		}
	}
}
