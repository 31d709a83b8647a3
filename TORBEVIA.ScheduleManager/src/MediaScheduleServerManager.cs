/*
 * Keeps an in-memory list of media schedules in step with the schedule id/path pairs held in
 * settings. Each new pair gets a store-backed schedule, and any schedule whose id and path no
 * longer match a pair is disposed. The constructor creates the shared edit queue and task
 * scheduler, subscribes to settings updates and runs a first sync; each later matching update
 * resyncs and raises the list-changed event. All list access locks on the list itself, and change
 * notifications from schedules are passed on to every imported listener.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.ScheduleManager
{
    /// <summary>
    /// ?????????? ?????????? ????????????.
    /// </summary>
    [Export(typeof(IMediaScheduleManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MediaScheduleServerManager : IMediaScheduleManager, IDisposable, IMediaScheduleChange
    {
        #region settings

        /// <summary>
        /// Schedule property name in settings
        /// </summary>
        private const string _d3Schedule1Prop = "D3Schedule1";

        #endregion


        #region fields
        /// <summary>
        /// Name under which this class's debug stream is requested from the debug log.
        /// </summary>
        private const string _streamName = "MediaScheduleServerManager";

        /// <summary>
        /// Static, so it is shared by all instances; each constructor disposes the previous stream
        /// if it is disposable and replaces it.
        /// </summary>
        internal static IDebugLogStream DebugStream { get; private set; }

	    /// <summary>
	    /// ???????????? ?????????? ????????????
	    /// </summary>
	    private EditOperationQueueManager editOperationQueueManager;

	    /// <summary>
	    /// ???????????? ??????????
	    /// </summary>
	    private List<IMediaSchedule> mediaShedules = new List<IMediaSchedule>();

	    /// <summary>
	    /// ?????? ????????????
	    /// </summary>
	    private TaskScheduler taskScheduler;

	    /// <summary>
	    /// ???????? ????????????????
	    /// </summary>
	    SettingsManager settingsManager;

	    /// <summary>
	    /// ?? ???  ?????? ???????? ??????????
	    /// </summary>
	    IScheduleTypesFactory scheduleTypesFactory;

	    /// <summary>
	    /// ?????? ?????????? ?????????? MEF
	    /// </summary>
	    IEnumerable<IMediaScheduleChange> exportComponents;
        #endregion

        #region events
        /// <summary>
        /// ???????? ????????????? ?????????? ????????????.
        /// </summary>
        public event SchedulesListChanged OnSchedulesListChanged;
        Contracts.IEditLogger _editLogger;
        /// <summary>
        /// Searched lazily on each read while the field is still null, so if no imported component
        /// implements the logger the search repeats and null is returned; when several match, the
        /// last one in enumeration order is kept.
        /// </summary>
        public Contracts.IEditLogger EditLogger
        {
            get
            {
                if (_editLogger == null)
                {
                    foreach (var exporte in exportComponents)
                    {
                        if (exporte is Contracts.IEditLogger)
                        {
                            _editLogger = exporte as Contracts.IEditLogger;
                        }
                    }
                }
                return _editLogger;
            }
        }
        #endregion

        #region .ctors

        /// <summary>
        /// The order matters: the queue manager and task scheduler must exist before
        /// UpdateSchedules, because every new CatalogBlockStore receives both.
        /// </summary>
        [ImportingConstructor]
        public MediaScheduleServerManager(SettingsManager manager, IDebugLog debugLog, IScheduleTypesFactory schTypeFactory,
            [ImportMany(typeof(IMediaScheduleChange))] IEnumerable<IMediaScheduleChange> changeListeners)
	    {
	        if (debugLog == null) throw new ArgumentNullException();
            settingsManager = manager;
            scheduleTypesFactory = schTypeFactory;
            exportComponents = changeListeners;            

            // Releases a stream left by an earlier instance before taking a new one under the same
            // name.
            if (DebugStream is IDisposable) ((IDisposable)DebugStream).Dispose();
            DebugStream = debugLog.GetStream(_streamName);
            
            editOperationQueueManager = new EditOperationQueueManager();
	        taskScheduler = new TaskScheduler();
            var d2Settings = settingsManager.D2SettingsInstance;
            // Subscribed before the first sync, so later settings updates trigger a resync.
            settingsManager.SettingsUpdate += OnSettingsUpdate;
            UpdateSchedules();
	    }


	    #endregion      

	    #region IMediaScheduleManager members

	    /// <summary>
	    /// ?????????? ?????? ??????????.
	    /// </summary>
        /// <returns>???????? ?????????????? ??????????.</returns>
        public List<IMediaSchedule> GetSchedules()
	    {
	        // Returns a copy taken under the lock, so callers can enumerate it while a settings
	        // update changes the real list.
	        lock (mediaShedules)
	        {
	            return new List<IMediaSchedule>(mediaShedules);
	        }
	    }

	    /// <summary>
	    /// ???????? ????????????? ?? ????????????????????????? ??????? ????????????
	    /// </summary>
	    /// <param name="scheduleId">?????????? ?????? ????????????</param>
	    /// <returns>??????????. ?????? null - ???? ?? ???????.</returns>
	    public IMediaSchedule FindScheduleById(string scheduleId)
        {
            lock (mediaShedules)
            {
                // Exact, case-sensitive id match, unlike the case-insensitive comparison in
                // UpdateSchedules; returns null when nothing matches.
                return mediaShedules.Find(x => x.Id == scheduleId);
            }            
	    }

		#endregion

        #region IMediaScheduleChange impl

        /// <summary>
        /// Does nothing: only after-change notifications are passed on.
        /// </summary>
        public void ScheduleChanging(IMediaSchedule schedule, IMediaScheduleDif diff)
        {
        }

        public void ScheduleChanged(IMediaSchedule schedule, IMediaScheduleDif diff)
        {
            // Every schedule created here gets this instance as its change sink, so its
            // notifications reach each imported listener in enumeration order.
            if (exportComponents == null) return;
            foreach (var exportC in exportComponents)
            {
                exportC.ScheduleChanged(schedule, diff);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs in two passes under the lock: first it removes and disposes stale schedules, then
        /// it creates schedules for pairs that have none yet.
        /// </summary>
        private void UpdateSchedules()
        {
             // ???????? ?????????? ????????

            var settings = settingsManager.D2SettingsInstance;
            lock (mediaShedules)
            {
                var inMemoryLoaded = new List<IMediaSchedule>();                
                // ? ?????? ???????????? ?? ?????? ??? ??????????????
                foreach (var schedule in mediaShedules)
                {
                    // A schedule is kept only if some pair matches both id and path, ignoring
                    // case; Id "Main" with path "C:\A" matches ("main", "c:\a"), but if settings
                    // change the path to "C:\B", the old schedule is disposed and a new one is
                    // built.
                    var schedId = schedule.Id.ToLower();
                    var schedPath = ((IMediaSchedulePath)schedule).Path.ToLower();
                    var foundInSettings = false;
                    foreach (var schedPair in settings.D3Schedules)
                    {
                        if (schedPair.Key.ToLower() == schedId && schedPair.Value.ToLower() == schedPath)
                        {
                            foundInSettings = true;
                            break;
                        }
                    }
                    // ?????????? ???? ??????????? ? ?????????? ????????
                    if (!foundInSettings)
                        inMemoryLoaded.Add(schedule);
                }

                // ??????? ?????? ?????????????? ????????
                foreach (var memoryOnly in inMemoryLoaded)
                {
                    // Removal is deferred to this separate loop because removing from a List
                    // inside its own foreach would throw InvalidOperationException.
                    mediaShedules.Remove(memoryOnly);
                    // The list only ever receives ServerMediaSchedule instances, added below.
                    var schedule = (ServerMediaSchedule) memoryOnly;
                    schedule.Dispose();
                    schedule = null; 	
                }

                inMemoryLoaded.Clear();


                // ???? ????? ??? ?? ????????? ?? ?????? ? ??????????? ?? ?????? ?????????? ?????? ?????????????? ??????? ???? ????? ?? ????????
                foreach (var schedulePair in settings.D3Schedules)
                {
                    // ??? ????????? ????? ??? ???????????? ????????
                    if (!String.IsNullOrEmpty(schedulePair.Value))
                    {
                        // Only entries with a non-empty path get here; entries with an empty path
                        // never create a schedule.
                        var schedId = schedulePair.Key.ToLower();
                        var schedPath = schedulePair.Value.ToLower();
                        var foundInMemory = mediaShedules.Exists(delegate(IMediaSchedule schedule)
                        {
                            var apath = ((IMediaSchedulePath)schedule).Path.ToLower();
                            return ((schedule.Id.ToLower() == schedId) && (apath == schedPath));
                        });
                        if (!foundInMemory)
                        {
                            // Each schedule gets its own block store over its path, but all of
                            // them share the one task scheduler and edit queue; the settings key
                            // serves as both Id and Name.
                            var server = new CatalogBlockStore(taskScheduler, editOperationQueueManager, schedulePair.Value, scheduleTypesFactory);
                            var catalogSchedule = new ServerMediaSchedule(
                                new MediaScheduleInfo { Id = schedulePair.Key, Name = schedulePair.Key },
                                server,
                                this);
                            mediaShedules.Add(catalogSchedule);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Ignores senders that are not an ISettingsProvider or whose Name differs from the fixed
        /// settings name; the event is raised after the sync and outside the lock.
        /// </summary>
        private void OnSettingsUpdate(object sender, EventArgs e)
        {
            ISettingsProvider d2settings = sender as ISettingsProvider;
            if (d2settings == null) return;
            if (d2settings.Name != "ShParSettings") return;
            UpdateSchedules();

            if (OnSchedulesListChanged != null) //??? ??????? ???????? ???????? ?? ??????? ? ??????? ??? ?????
                OnSchedulesListChanged();
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Makes a second Dispose call a no-op.
        /// </summary>
        private bool _isDisposed;
	    public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;

            // Unsubscribed first, so a settings update during teardown no longer starts a sync.
            settingsManager.SettingsUpdate -= OnSettingsUpdate;
            editOperationQueueManager.Dispose();
            taskScheduler.Dispose();
            // Each schedule is disposed under the lock, then the list is emptied, so GetSchedules
            // returns an empty list afterwards.
            lock (mediaShedules)
            {
                foreach (var schedule in mediaShedules)
                {
                    ((IDisposable)schedule).Dispose();
                }
                mediaShedules.Clear();
            }
        }
        #endregion
    }
}
