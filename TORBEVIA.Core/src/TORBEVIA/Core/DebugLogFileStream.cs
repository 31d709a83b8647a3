/*
 * Owns one open log file at a time for a description and writes formatted records into it.
 * WriteToStream opens or rotates the file on demand through SetStreamWriter. That method starts a
 * new file on a new day, when no file is open, or once the current file reaches 50 MB, and writes
 * a header of process and machine facts. A stream of Additional type copies each record into the
 * main stream's file before writing its own. DebugLog calls WriteToStream from its writer thread
 * and calls Dispose when it closes.
 */
using System;
using System.Diagnostics;
using System.IO;

using NetHelpers.Unix;

namespace TORBEVIA.Core
{
    public class DebugLogFileStream : IDisposable
    {
        #region Constructors

        public DebugLogFileStream(DebugLog parent, DebugLogDescription description)
        {
            if (parent == null || description == null)
                throw new ArgumentNullException();

            Parent = parent;
            _debugLogDescription = description;
		}
		#endregion // Constructors

        #region Public members

        public DebugLog Parent { get; set; }

        public DebugLogDescription DebugLogDescription
        {
            get { return _debugLogDescription; }
        }

        public string DebugLogStreamPath
        {
            get { return _debugLogStreamPath; }
            // Setting the path creates the folder if needed and copies the path into the
            // description.
            set
            {
                _debugLogStreamPath = value;
                if (!Directory.Exists(_debugLogStreamPath))
                    Directory.CreateDirectory(_debugLogStreamPath);

                _debugLogDescription.LogPath = _debugLogStreamPath;
            }
        }

        public void WriteToStream(DebugLogItem logItem)
        {
			// An Additional stream mirrors each record to the main file first, so the main file
			// also holds the records of these streams.
			if (DebugLogDescription.LogType == DebugLogType.Additional)
                Parent.DebugMainStream.DebugLogFileStream.WriteToStream(logItem);

            SetStreamWriter();

            // If no writer is available, the record is reported and dropped.
            if (_sw == null)
            {
                Diagnostics.Debug.Fail(String.Format("Can`t create StreamWriter for StreamID={0}", logItem.StreamID));
                return;
            }

            _sw.WriteLine(logItem);
            // Each record is flushed at once, then the file is cut at the current position so
            // nothing remains past the last record.
            _sw.Flush();
			_sw.BaseStream.SetLength(_sw.BaseStream.Position);
		}
        #endregion // Public members
        #region Private members

        private string GetProcessName()
        {
            if (String.IsNullOrEmpty(_processName))
            {
                _processName = WindowChecker.GetProcessInternalName();
            }

            return _processName;
        }

        private string GetFullFilePath()
        {
            // The file name is built from the process name and the time this file was opened.
            return Path.Combine(
                DebugLogStreamPath,
                DebugLogFileName.FormatLogFileNameD3(GetProcessName(), _swCreated));
        }
        /// <summary>
        /// Counts the files opened by this instance, starting at 1, and is printed in each header.
        /// </summary>
        private int _order;
        private DateTime _swCreated = DateTime.MinValue;
        private StreamWriter _sw = StreamWriter.Null;

        /// <summary>
        /// Given in megabytes: 50 * 1024 * 1024 = 52,428,800 bytes is the size that triggers a new
        /// file.
        /// </summary>
        private int _maxFileSize = 50; // разрешенный максимальный размер файла лога 50 MB
        private DebugLogDescription _debugLogDescription;

        private string _debugLogStreamPath;

        private string _processName;
        private void SetStreamWriter()
        {
            // The current file is kept while it was opened today, is open and is under the size
            // limit. Any other case opens a new file.
            if (_swCreated.Date == DateTime.Now.Date && _sw != StreamWriter.Null && _sw.BaseStream.Length < _maxFileSize * 1024 * 1024)
                return;

            using (new DbgLock(null, "Create new DBG_LOG file "))
            {
                _swCreated = DateTime.Now;

                _order++;

                if( _sw != StreamWriter.Null )
                    CloseStreamWriter();

                // FileMode.Create overwrites a file of the same name; FileShare.Read lets other
                // processes read the file while it is written.
                var fs = new FileStream(GetFullFilePath(), FileMode.Create, FileAccess.Write, FileShare.Read);
				_sw = new StreamWriter(fs);
                _sw.NewLine = "\n";
                _sw.WriteLine("Order number  : " + _order);
				_sw.WriteLine("App           : " + System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
				_sw.WriteLine("Computer name : " + System.Environment.MachineName);
				_sw.WriteLine("Win user      : " + System.Environment.UserName);
				// Boot time, computed as now minus Environment.TickCount milliseconds.
				_sw.WriteLine("Windows uptime: " + DateTime.Now.AddMilliseconds(-System.Environment.TickCount));
				_sw.WriteLine("App start time: " + System.Diagnostics.Process.GetCurrentProcess().StartTime.ToLocalTime());
				_sw.WriteLine("PID           : " + System.Diagnostics.Process.GetCurrentProcess().Id);
				_sw.WriteLine("CLR version   : " + System.Environment.Version);
				_sw.Flush();

                // For the main file, version and system information are also queued; they pass
                // through the queue and land after this header.
                if (_debugLogDescription.LogType == DebugLogType.Main)
                    Parent.AddSystemInfoToLog();
            }

            // Each new file also triggers a cleanup pass over old logs.
            Parent.CheckAndEraseObsoleteLogs();
        }

        private void CloseStreamWriter()
        {
            if (_sw == StreamWriter.Null)
                return;

            try
            {
                _sw.Flush();
                _sw.Dispose();
            }
            catch (ObjectDisposedException e )
            {
                Diagnostics.Debug.Fail(e);
            }
            finally 
            {
                // Reset in finally, so the next write opens a new file even if closing failed.
                _sw = StreamWriter.Null;
            }
        }

        private bool _isDisposed;

        public void Dispose()
        {
            // Repeated calls do nothing, so the two close passes in DebugLog dispose each writer
            // once.
            if (_isDisposed)
                return;
            _isDisposed = true;
            CloseStreamWriter();
        }

        #endregion // Private members

    }
}
