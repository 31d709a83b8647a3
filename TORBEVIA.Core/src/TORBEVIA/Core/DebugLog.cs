/*
 * Collects log records from any thread into one queue and writes them to files from a single
 * background writer thread. Named streams are created on demand and kept in a dictionary; each
 * wraps a file stream, and streams requested without a description share the main stream's file.
 * Records go from DebugLogStream.Write through AddLogItemToQueue and the optional flood check into
 * the queue, and the writer thread drains the queue each time it is signalled. The constructor
 * must start the writer and create the main stream before any other stream. Later streams without
 * a description rely on the main stream's file. Dispose cancels, wakes and joins the writer, so
 * records queued before shutdown are written before the files close. The class also keeps a
 * registry of log options and writes a garbage-collection summary from a timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NetHelpers.Unix;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Журнал отладки: потоки протоколирования и словарь параметров протоколирования
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IDebugLog))]
    public class DebugLog : IDebugLog, IDisposable, IDebugLogInfo
    {
        #region External

        /// <summary>
        /// This function changes the system timer interrupt frequency
        /// </summary>
        /// <param name="uMilliseconds">interrupt frequency in milliseconds</param>
        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod")]
        public static extern uint MM_BeginPeriod(uint uMilliseconds);
        #endregion // External

        #region Constructors

        [ImportingConstructor]
		public DebugLog ()
		{

            // Logs live in a DBG_LOG folder under the application base directory, created if
            // absent; streams that are not of Main type later get their own subfolders there.
            _directoryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _dbgLog);

            if (!Directory.Exists(_directoryPath))
                Directory.CreateDirectory(_directoryPath);

            _cts = new CancellationTokenSource();
            // Auto-reset, so each Set wakes the writer once; one wake can stand for many queued
            // records, which is why the writer loop drains the queue.
            _writeResetEvent = new AutoResetEvent(false); 

		    // The thread raises its own priority to AboveNormal once it runs, replacing the Lowest
		    // set here.
		    _writeThread = new Thread(WriteLogAction)
		    {
		        Name = _debugLogProp,
		        Priority = ThreadPriority.Lowest,
		    };
            _writeThread.Start();

            // This runs while _debugMainStream is still null, so GetStream builds a new Main file
            // stream in the root folder. Every later stream requested without a description reuses
            // that file.
            _debugMainStream = (DebugLogStream)GetStream(_mainDebugLogName);

            try
            {
                // timeBeginPeriod(1) asks Windows for a 1 ms timer resolution. If the call fails,
                // for example because the library cannot be loaded, the exception is logged on the
                // main stream and construction continues.
                MM_BeginPeriod(1);
            }
            catch (Exception ex)
            {
                DebugMainStream.Write(LogLevelEnum.Error, ex.ToString(), "QuantTime");
            }

            // Both streams are requested without a description, so they write into the main log
            // file under their own stream IDs.
            DbgLock.SetDebugLogStream(GetStream("SysLock"));
            LogMeter.SetDebugLogStream(GetStream("SysMeter"));

            _logCleaner = new DebugLogCleaner(_debugMainStream, _directoryPath);
            // Runs one cleanup pass at startup; each file stream runs another whenever it opens a
            // new file.
            _logCleaner.CheckAndEraseObsoleteLogs();

            // One slot per GC generation, all zero at first, holding the counts seen at the
            // previous report.
            _generationCollections = new int[GC.MaxGeneration + 1];
            // WriteGCInfo is this timer's callback; Dispose stops the timer before anything else.
            _gcInfoSafeTimer = new SafeTimer(WriteGCInfo, null);
            _gcInfoSafeTimer.Start(0, 60000);
		}

	    #endregion //Constructors

        #region Public members

        public string DefaultDirectoryPath
        {
            get { return _directoryPath; }
        }

        public DebugLogStream DebugMainStream
        {
            get { return _debugMainStream; }
        }

        #endregion // Public members

        #region Private members

        private int[] _generationCollections;

        private void WriteGCInfo(object state)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Total memory: ");

            builder.Append(GC.GetTotalMemory(false));

            builder.Append(" bytes, Total collections: ");
            // The previous counts are copied before the loop overwrites the array, so the
            // differences below compare this call with the last one.
            int[] collections = (int[])_generationCollections.Clone();

            for (int i = 0; i < _generationCollections.Length; i++)
            {
                if (i != 0)
                {
                    builder.Append("/");
                }
                _generationCollections[i] = GC.CollectionCount(i);

                builder.Append(_generationCollections[i]);
            }

            // Differences are appended only when some generation has new collections. With three
            // generations, a previous 10/2/1 and a current 12/2/1 give "Total collections: 12/2/1,
            // Collected now: 2/0/0". On the first call the previous counts are zero, so the
            // differences equal the totals.
            if (_generationCollections.Where((t, i) => t != collections[i]).Any())
            {
                builder.Append(", Collected now: ");
                for (int i = 0; i < _generationCollections.Length; i++)
                {
                    if (i != 0)
                    {
                        builder.Append("/");
                    }
                    builder.Append(_generationCollections[i] - collections[i]);
                }
            }

            DebugMainStream.Write(LogLevelEnum.Info, builder.ToString(), "GCInfo");
        }

        private const string _dbgLog = "DBG_LOG";
        private const string _debugLogProp = "DebugLog";

        /// <summary>
        /// Maps stream ID to stream; several IDs can point at one DebugLogFileStream, so closing
        /// first collects the distinct file streams.
        /// </summary>
        private ConcurrentDictionary<string, DebugLogStream> _dictStreams = new ConcurrentDictionary<string, DebugLogStream>();
        /// <summary>
        /// Any thread fills this through EnqueueLogItem; only the writer thread empties it.
        /// </summary>
        private ConcurrentQueue<DebugLogItem> _queueItems = new ConcurrentQueue<DebugLogItem>();

        private string _directoryPath;
        private SafeTimer _gcInfoSafeTimer;

        private const string _mainDebugLogName = "MainDebugLogStream";

        private readonly DebugLogStream _debugMainStream;

	    /// <summary>
	    /// Maps option ID to option; RegisterOption keeps the first object stored for each ID.
	    /// </summary>
	    private ConcurrentDictionary<string, DebugLogOption> _debugLogOptions = new ConcurrentDictionary<string, DebugLogOption>();

	    public IDebugLogStream GetStream(string streamID)
	    {
	        if (string.IsNullOrEmpty(streamID))
	            throw new ArgumentNullException("string streamID can not be a null or empty");

	        return GetStream(streamID, null);
	    }

        /// <summary>
        /// The returned wrapper puts additionInfo in front of every body and writes through the
        /// shared stream that GetStream returns for this ID. That call also checks the ID.
        /// </summary>
        public IDebugLogStream GetStreamWithInfo(string streamID, string additionInfo)
        {
            var debugLogStreamEx = (DebugLogStream)GetStream(streamID, null);
            return new DebugLogStreamWrapper(debugLogStreamEx, additionInfo);
        }

	    /// <summary>
	    /// A repeated ID only renames the stored option. Its IsActive and Verbosity stay unchanged,
	    /// so options registered later for an ID already in use do not change its state.
	    /// </summary>
	    public void RegisterOption(DebugLogOption dbg_option)
	    {
            if (_debugLogOptions.ContainsKey(dbg_option.OptionId))
	        {
                _debugLogOptions[dbg_option.OptionId].OptionName = dbg_option.OptionName;
	            return;
	        }

            _debugLogOptions[dbg_option.OptionId] = dbg_option;

	    }

	    public void UnRegisterOption(string option_id)
	    {
	        DebugLogOption dbg_option;
	        _debugLogOptions.TryRemove(option_id, out dbg_option);
	    }

	    /// <summary>
	    /// Both indexers throw KeyNotFoundException for an ID that is not registered, so register
	    /// the option or call GetOption first.
	    /// </summary>
	    public void SetOptionState(string option_id, bool state, int verbosity = 0)
	    {
	        _debugLogOptions[option_id].IsActive = state;
            _debugLogOptions[option_id].Verbosity = verbosity;
	    }

	    public DebugLogOption GetOption(string option_id)
	    {
	        // An unknown ID is registered at once as an active placeholder, so the lookup below
	        // finds an entry.
	        if (!_debugLogOptions.ContainsKey(option_id))
	            RegisterOption(new DebugLogOption(option_id, "Unregister Option", true, 0));

	        return _debugLogOptions[option_id];
	    }

	    /// <summary>
	    /// For an ID that already exists, the stored stream is returned and logDescription is
	    /// ignored; the description only matters on the first request.
	    /// </summary>
	    public IDebugLogStream GetStream(string streamID, DebugLogDescription logDescription)
	    {
            if (string.IsNullOrEmpty(streamID))
                throw new ArgumentNullException("string streamID can not be a null or empty");

            // For a new ID the factory may run on more than one thread at once, but GetOrAdd
            // stores one result and hands that same stream to every caller.
            var stream = _dictStreams.GetOrAdd(streamID,
                o =>
                {
                    if (logDescription == null)
                    {
                        if (_debugMainStream != null)
                            return new DebugLogStream(streamID, _debugMainStream.DebugLogFileStream);

                        var description = new DebugLogDescription(DebugLogType.Main, "Main", "Main Debug Log Channel");
                        var streamItem = new DebugLogFileStream(this, description) {DebugLogStreamPath = _directoryPath};

                        return new DebugLogStream(streamID, streamItem);
                    }
                    // Streams with the same description Id share one file stream, found by a
                    // linear scan of the registered streams.
                    var debugLogFileStream = FindDebugLogFileStream(logDescription.Id);

                    if (debugLogFileStream == null)
                    {
                        debugLogFileStream = new DebugLogFileStream(this, logDescription);
                        // A Main-type description writes into the root folder. Any other type gets
                        // a subfolder named after the upper-cased stream ID, so "net" writes to
                        // DBG_LOG/NET.
                        debugLogFileStream.DebugLogStreamPath = logDescription.LogType == DebugLogType.Main
                            ? _directoryPath
                            : Path.Combine(_directoryPath, streamID.ToUpper());
                    }

                    return new DebugLogStream(streamID, debugLogFileStream);
                });

	        return stream;
	    }

	    private Thread _writeThread;
		private AutoResetEvent _writeResetEvent;
		private CancellationTokenSource _cts;

	    private DebugLogFileStream FindDebugLogFileStream(string descriptionId)
	    {
	        foreach (var stream in _dictStreams.Values)
	        {
                if (stream.DebugLogFileStream.DebugLogDescription.Id == descriptionId)
	                return stream.DebugLogFileStream;
	        }

	        return null;
	    }

	    #region Flooder
		/// <summary>
		/// Stays null until InitFloodDetector runs; after that, AddLogItemToQueue checks every
		/// record against it.
		/// </summary>
		private FloodDetector _floodDetector;

		public void InitFloodDetector(int messages_per_time_window, TimeSpan time_window,
			TimeSpan detection_delay, TimeSpan reaction_delay, Action flood_reaction)
		{
			// The detection callback queues its notice through EnqueueLogItem directly, so the
			// notice itself skips the flood check.
			_floodDetector = new FloodDetector(
				messages_per_time_window, time_window,
				detection_delay, reaction_delay, flood_reaction,
				() => EnqueueLogItem(new DebugLogItem(_debugMainStream.StreamID, LogLevelEnum.Error, "Flooder", "Flood detected!")));
		}
		#endregion

	    public void AddLogItemToQueue(DebugLogItem logItem)
	    {
		    // Records that arrive after Dispose are dropped without notice, as are records the
		    // flood detector rejects below.
		    if (_isDisposed)
			    return;

	        if (logItem == null)
	            throw new ArgumentNullException("DebugLogItem logItem can not be null");

			if (_floodDetector != null && _floodDetector.CheckFlood(logItem))
				return;

            EnqueueLogItem(logItem);
	    }

	    private void EnqueueLogItem(DebugLogItem logItem)
	    {
			using (new DbgLock(null, "_queueItems.Enqueue"))
            {
                _queueItems.Enqueue(logItem);
            }

			try
			{
				// Setting the event after it is disposed throws. That case is reported and starts
				// Dispose if shutdown has not begun.
				_writeResetEvent.Set();
			}
			catch (ObjectDisposedException e)
			{
				Diagnostics.Debug.Fail(e);
				if (!_isDisposed)
					Dispose();
			}
		}

		private void AssertMessage(DebugLogItem one)
		{
			if (one.MessageType < LogLevelEnum.Error)
				return;

			Diagnostics.Debug.Fail(one.Body);
		}

	    /// <summary>
	    /// Several stream IDs can share one file stream, so the distinct file streams are gathered
	    /// first and each is disposed once. Both the writer thread and Dispose call this method,
	    /// and an already disposed file stream ignores the second call.
	    /// </summary>
	    private void CloseStreamWriters()
	    {
            var closedWriters = new List<DebugLogFileStream>();

	        foreach(var keyValue in _dictStreams)
	        {
                if (!closedWriters.Contains(keyValue.Value.DebugLogFileStream))
	            {
		            closedWriters.Add(keyValue.Value.DebugLogFileStream);
	            }
	        }

            foreach (var item in closedWriters)
            {
                item.Dispose();
            }

            closedWriters.Clear();
        }

	    private void WriteSystemInfo()
	    {
            // Under a unit test the external tool is not started.
            if (Diagnostics.UnitTestDetector.IsInUnitTest)
            {
                _debugMainStream.Write(LogLevelEnum.Info, "Systeminfo skipped because of unit test run", "systeminfo.exe");
                return;
            }

            const string exeSysInfo = "systeminfo.exe";
	        string systemInfo = GetSystemInfo(exeSysInfo);

            _debugMainStream.Write(LogLevelEnum.Info, systemInfo, exeSysInfo);
        }

		private string GetSystemInfo(string fileName)
		{
            var processStartInfo = new ProcessStartInfo();

            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.UseShellExecute = false;
            processStartInfo.CreateNoWindow = true;

            string result = "";

            // The tool's output is decoded with the OEM code page of the current culture. If the
            // culture reports code page 0, Encoding.Default is used instead.
            int LCID = System.Globalization.CultureInfo.CurrentCulture.LCID;
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.GetCultureInfo(LCID);
            Int32 codepage = ci.TextInfo.OEMCodePage;

            processStartInfo.StandardOutputEncoding = 
                codepage == 0 ? 
                    Encoding.Default :
                    Encoding.GetEncoding(codepage);
            
            processStartInfo.FileName = fileName;

            using (var process = System.Diagnostics.Process.Start(processStartInfo))
            {
                    // Blocks until the tool closes its output.
                    result = process.StandardOutput.ReadToEnd();
            }

            return result;
        }

        public void AddSystemInfoToLog()
	    {
	        // The caller can be the writer thread opening a new main file, so the version and
	        // system information are gathered on a task instead. The token keeps the task from
	        // starting once Dispose has cancelled it.
	        Task.Run(()=>
	        {
	            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(typeof(DebugLog).Assembly.Location);
	            _debugMainStream.Write(LogLevelEnum.Info, fvi.ProductVersion, "TORBEVIA Product version");

		        _debugMainStream.Write(LogLevelEnum.Info, fvi.FileVersion, "TORBEVIA File version");
				this.WriteSystemInfo();
	        }, _cts.Token);
	    }

		private void WriteLogAction()
		{
            CancellationToken token = _cts.Token;
		    Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
		    while (true)
		    {
				// One signal can stand for many Enqueue calls, so the inner loop drains the queue
				// fully each time; after the cancel it drains once more, so no record queued before it is lost.
				_writeResetEvent.WaitOne();
				// The cancel flag is read right after waking, but the loop only acts on it after
				// the drain below.
				bool stop = token.IsCancellationRequested;
				while (true)
				{
					DebugLogItem dbgItem;
					bool result;
                    using (new DbgLock(null, "_queueItems.TryDequeue"))
                    {
                        result = _queueItems.TryDequeue(out dbgItem);
                        if (!result)
							break;
                    }

					DebugLogStream dbgLog;
					// Records whose stream ID is not registered are discarded.
					if (_dictStreams.TryGetValue(dbgItem.StreamID, out dbgLog))
                    {
                        // All queued records reach their files from this one thread, one record at
                        // a time.
                        dbgLog.DebugLogFileStream.WriteToStream(dbgItem);
                    }
				}
				if (stop)
					break;
		    }

            CloseStreamWriters();
		}
		private bool _isDisposed;

		public void CheckAndEraseObsoleteLogs()
		{
            // The field is read once into a local, so a concurrent Dispose setting it to null
            // cannot slip in between the null check and the call.
            DebugLogCleaner logCleaner = _logCleaner;
		    var safeLogCleaner = logCleaner;
            safeLogCleaner?.CheckAndEraseObsoleteLogs();
        }

	    public ICollection<string> GetDebugLogStreams()
	    {
	        return _dictStreams.Keys;
	    }

	    /// <summary>
	    /// Returns null for an unknown stream ID.
	    /// </summary>
	    public DebugLogDescription GetDebugLogDescription(string streamId)
	    {
	        DebugLogStream debugLogStream = null;
	        _dictStreams.TryGetValue(streamId, out debugLogStream);

	        return debugLogStream == null ? null : debugLogStream.DebugLogFileStream.DebugLogDescription;
	    }

		public ICollection<DebugLogOption> GetDebugLogOptions()
		{
			return _debugLogOptions.Values;
		}


		public void Dispose()
		{
		    if (_isDisposed)
		        return;

		    // Set first, so AddLogItemToQueue drops new records while shutdown runs.
		    _isDisposed = true;
            _gcInfoSafeTimer.Dispose();

			DbgLock.SetDebugLogStream(null);
			// Cancel must come before Set. The writer reads the token right after waking, so with
			// this order its next drain is its last.
			_cts.Cancel();
			_writeResetEvent.Set();

			try
			{
				// Returns once the writer has drained the queue and closed its files.
				_writeThread.Join();
			}
			catch (ThreadInterruptedException e)
			{
				Diagnostics.Debug.Fail(e);
			}

		    CloseStreamWriters();

            _cts.Dispose();
		    _writeResetEvent.Dispose();
            _logCleaner.Dispose();
            _logCleaner = null;
            GC.SuppressFinalize(this);
		}

	    private DebugLogCleaner _logCleaner;

        /// <summary>
        /// A missed Dispose is still carried out here, and is then reported as a failure.
        /// </summary>
        ~DebugLog()
		{
			if (!_isDisposed)
				Dispose();
			
			Diagnostics.Debug.Fail("DebugLog was not disposed");
		}

	    #endregion // Private members
    }
}
