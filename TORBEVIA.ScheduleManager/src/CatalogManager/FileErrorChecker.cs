/*
 * Checks that a media day's root folder and day folder exist, creating the day folder when only it
 * is missing. It also collects error states reported by other code, such as FileWatcher's error
 * handler, until a caller moves them into its own day-state list.
 */
using System.Collections.Generic;
using System.IO;
using TORBEVIA.Core;
using D3API.Common.Generic;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
    public class FileErrorChecker
    {
        IMediaDay mediaDay;
        /// <summary>
        /// A thread-safe list, because AddErrorState is called from a file-watcher event handler
        /// while ReadAccumErrors is called by the poller.
        /// </summary>
        ThreadSafeList<IMediaScheduleDayState> errorStates = new ThreadSafeList<IMediaScheduleDayState>();

        public FileErrorChecker(IMediaDay day)
        {
            mediaDay = day;
        }

        public IMediaDay MediaDay { get { return mediaDay; } }

        public void AddErrorState(IMediaScheduleDayState errorState)
        {
            errorStates.Add(errorState);
        }

        /// <summary>
        /// Returns false without creating anything when the root is missing. Refresh is called
        /// before each Exists check so that cached directory info is not read.
        /// </summary>
        public bool CheckDirectory()
        {
            SafeFileAccess.Refresh(mediaDay.CurrentDirectory.Root);
            if (!mediaDay.CurrentDirectory.Root.Exists)
            {
                return false;
            }

            SafeFileAccess.Refresh(mediaDay.CurrentDirectory);
            if (!mediaDay.CurrentDirectory.Exists)
            {
                SafeFileAccess.CreateDirectory(mediaDay.CurrentDirectory.FullName);
                SafeFileAccess.Refresh(mediaDay.CurrentDirectory);
            }
            return mediaDay.CurrentDirectory.Exists;
        }

        /// <summary>
        /// Copies the collected states into dayStates and then empties the store, so each state is
        /// handed out once.
        /// </summary>
        public void ReadAccumErrors(List<IMediaScheduleDayState> dayStates)
        {
            errorStates.AddRangeTo(dayStates);
            errorStates.Clear();
        }

        /// <summary>
        /// Adds one NotAvailable state only when the check fails. CheckDirectory may create the day
        /// folder as a side effect.
        /// </summary>
        public void CheckDirectoryAvailable(List<IMediaScheduleDayState> dayStates)
        {
            if (!CheckDirectory())
            {
                MediaDayState mediaDayState = new MediaDayState();
                mediaDayState.ScheduleDate = mediaDay.Date;
                mediaDayState.MessageText = string.Format("Directory {0} not found", mediaDay.CurrentDirectory.FullName);
                mediaDayState.DayState = CheckState.NotAvailable;
                dayStates.Add(mediaDayState);
            }
        }
    }
}
