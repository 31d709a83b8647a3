/*
 * Turns playback progress reports into timed caption commands for device controllers. Every 10
 * seconds it asks the NotifyPlayer module for PROGRESS notifications. When the playing element
 * changes, it reads that element's runtime and attributes from its schedule block and looks for
 * the next element of the same type. A background checker thread then stops the previous element's
 * sequence threads and starts one thread per matching action sequence. Each thread waits out the
 * action offsets and fires status events to the device controller. The shared state is
 * CurrentPlayerElem, NextPlayerElem, the tracked thread list and the StopThreads flag, guarded by
 * TitrationThreadsLock. Remote commands from the scene manager and results from the driver manager
 * are handled on the same OnEvent path. Activate must run before any event or tick.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Solrovan.ManCamSystem;
using Solrovan.Events;
using Solrovan.Sys;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Services;
using Solrovan.AirSchedule;
using System.Threading;
using Solrovan.ManCamSystem.Objects.Driver;
using Solrovan.ManCamSystem.Objects;
using System.Net.Http;

namespace Solrovan.ManCamSystem.CaptionManager
{
    /// <summary>
    /// EventManager delivers incoming events through the IEventEndPoint members. Outgoing commands
    /// are built here as events and sent through EventManager.FireEvent.
    /// </summary>
    public class CaptionManager : IEventEndPoint
    {
        /// <summary>
        /// Incoming status events are subscribed from every event-addressed module, and the same
        /// name is the Type of every action event this class sends.
        /// </summary>
        private const string StatusEventName = "status";
        private const string PlayTitrationEventName = "remote_play_titration";
        private const string PlayMovieClipEventName = "remote_play_movie_clip";

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that owns its message loop, so ticks
        /// need that loop running. The interval is only set in Activate.
        /// </summary>
        System.Windows.Forms.Timer TimerNotify = new System.Windows.Forms.Timer();
    
        private CaptionSettings CaptionSettings;

        private IEventServerConnection EventSubscription;

        /// <summary>
        /// Starts as an empty element so that ExtractPlayerData has something to compare the first
        /// report against. It is replaced by a new object on each change, and Clear resets it while
        /// playback sits at position zero.
        /// </summary>
        private PlayerElem CurrentPlayerElem = new PlayerElem();
        /// <summary>
        /// Stays null until PlayerDataChanged finds a later element of the same type, and is reset
        /// to null on every element change.
        /// </summary>
        private PlayerElem NextPlayerElem;

        /// <summary>
        /// Holds the running sequence threads of the current element. It is only read or changed
        /// while TitrationThreadsLock is held, and is emptied only after every thread in it has
        /// ended.
        /// </summary>
        List<Thread> TitrationEventThreads = new List<Thread>();

        /// <summary>
        /// Volatile so that sequence threads polling the flag outside the lock see the write made
        /// by CheckTitrationEventThreads.
        /// </summary>
        private volatile bool StopThreads = false;

        private readonly object TitrationThreadsLock = new object();

        /// <summary>
        /// Raised with the msg strings collected from a driver manager event.
        /// </summary>
        public event ExecutedResultList OnExecutedCommandResultList;

        /// <summary>
        /// No connection or subscription is made here, so no events arrive until Activate is
        /// called.
        /// </summary>
        public CaptionManager(CaptionSettings titrationSettings)
        {
            CaptionSettings = titrationSettings;
            TimerNotify.Tick += OnTimerNotifyTick;
        }

        public void Activate()
        {
            // The connection has to exist before ReSubscribeEvents, which calls methods on
            // EventSubscription.
            EventSubscription = EventManager.Connect(this, "MAIN_THREAD");
            ReSubscribeEvents();
            // Ticks come at half the NOTIFY_MS value (20000) that SendAskNotify puts in each
            // request.
            TimerNotify.Interval = 10000;
            TimerNotify.Start();
        }

        public void ReSubscribeEvents()
        {
            // Dropping all subscriptions first makes each call rebuild the set from the current
            // ModuleList.
            EventSubscription.UnSubscribe();
            EvtAddress addr;
            foreach (var ctrl in CaptionSettings.ModuleAddressManager.ModuleList)
            {
                switch (ctrl.AddressType)
                {
                    // Only modules with the SolrovanEvt address type are subscribed; other address
                    // types are skipped.
                    case ModuleAddressType.SolrovanEvt:
                        addr = new EvtAddress(ctrl.Address);
                        EventSubscription.Subscribe(StatusEventName, null, addr.Module, addr.Host);
                        // Status events are taken from every such module, but the two remote play
                        // events only from a module named SceneManagerPlugin.
                        switch (ctrl.ModuleName)
                        {
                            case "SceneManagerPlugin":
                                EventSubscription.Subscribe(PlayTitrationEventName, null, addr.Module, addr.Host);
                                EventSubscription.Subscribe(PlayMovieClipEventName, null, addr.Module, addr.Host);
                                break;
                        }
                        break;
                }
            }
        }

        public void Deactivate()
        {
            // Stops the periodic requests, then removes the subscriptions and the connection.
            // After this EventSubscription is null, so ReSubscribeEvents throws until Activate
            // runs again.
            TimerNotify.Stop();
            EventSubscription.UnSubscribe();
            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        private void OnTimerNotifyTick(object sender, EventArgs e)
        {
            SendAskNotify();
        }

        private void SendAskNotify()
        {
            // A missing module or an empty address only logs an error, and the next tick tries
            // again.
            IModuleAddress notifyAddress = CaptionSettings.ModuleAddressManager.GetModuleByName("NotifyPlayer");
            if (notifyAddress == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "Can`t find NotifyPlayer Address", EVT_LOG_TYPE.DL_ERROR);
                return;
            }
            if (string.IsNullOrEmpty(notifyAddress.Address))
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "NotifyPlayer Address is NULL", EVT_LOG_TYPE.DL_ERROR);
                return;
            }
            
            // The request names the PROGRESS notification that ExtractPlayerData later parses,
            // with a period of 20000 ms and NOTIFY_DIRECT set to 1.
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = "ASK_NOTIFY";
            evt.Receiver = notifyAddress.Address;
            evt.SetValue("NOTIFY_NAME", "PROGRESS");
            evt.SetValue("NOTIFY_MS", 20000);
            evt.SetValue("NOTIFY_DIRECT", 1);

            EventManager.FireEvent(evt);
        }



        #region IEventEndPoint Members

        public string EventEndPointName
        {
            // This name is the Sender of every outgoing event, and OnEvent uses it to drop this
            // endpoint's own events.
            get { return "CaptionManagerPlugin"; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            // Every event is accepted here; all sorting by sender happens in OnEvent.
            return true;
        }

        public IEvent OnEvent(IEvent evt)
        {
            // Skips events this endpoint fired itself, such as its own status commands echoed
            // back.
            if (evt.Sender == EventEndPointName)
                return null;

            // Addresses are looked up on every event, so changes in the module manager take effect
            // at once. Each missing module logs one error per event.
            string notifyPlayerAddress = GetModuleAddress("NotifyPlayer");
            string driverManager = GetModuleAddress("OradDriverManagerPlugin");
            string sceneManager = GetModuleAddress("SceneManagerPlugin");

            // The non-empty checks stop an event with an empty Sender from matching a module whose
            // address is missing. If two modules share an address, one event reaches each matching
            // handler.
            if (evt.Sender == notifyPlayerAddress && !string.IsNullOrEmpty(notifyPlayerAddress))
                ExtractPlayerData(evt);

            if (evt.Sender == driverManager && !string.IsNullOrEmpty(driverManager))
                ExtractExecutedDriverData(evt);

            if (evt.Sender == sceneManager && !string.IsNullOrEmpty(sceneManager))
                CheckCommandFromCCm(evt);

            // No reply event is ever returned.
            return null;
        }

        /// <summary>
        /// Returns the module's address, or string.Empty (never null) after logging when the module
        /// or its address is missing.
        /// </summary>
        private string GetModuleAddress(string moduleName)
        {
            IModuleAddress notifyAddress = CaptionSettings.ModuleAddressManager.GetModuleByName(moduleName);
            if (notifyAddress == null)
            {
                DebugLog.DoDbgLog(
                    "ManCamSystem", 
                    EventEndPointName, 
                    string.Format("Can`t find Address for module {0}", moduleName),
                    EVT_LOG_TYPE.DL_ERROR);
                return string.Empty;
            }
            if (string.IsNullOrEmpty(notifyAddress.Address))
            {
                DebugLog.DoDbgLog(
                    "ManCamSystem", 
                    EventEndPointName, 
                    string.Format("Module Address is NULL for module {0}", moduleName),
                    EVT_LOG_TYPE.DL_ERROR);
                return string.Empty;
            }
            return notifyAddress.Address;
        }

        /// <summary>
        /// Reads the PROGRESS node of a NotifyPlayer event. Only the first playing element, ELEM_0,
        /// is used.
        /// </summary>
        private void ExtractPlayerData(IEvent evt)
        {
            IValueContainer progressNode = evt.FindNode("PROGRESS");

            if (progressNode == null)
                return;

            int elemsCount = Convert.ToInt32(progressNode.GetValue("ELEMS"));
            // An empty element list stops all running sequence threads on this thread, which can
            // block while a checker thread holds the lock.
            if (elemsCount == 0)
            {
                // чтобы на паузе элементов все прекращалось

                CheckTitrationEventThreads();

                return;
            }

            IValueContainer playingElemNode = progressNode.FindNode("ELEM_0");

            if (playingElemNode == null)
                return;

            PlayerElem currentElem = new PlayerElem();
            // The progress event supplies only identity, title, artist and position. Runtime,
            // block type and attributes are filled in later by PlayerDataChanged.
            currentElem.elemId = Convert.ToInt64(playingElemNode.GetValue("ID"));
            currentElem.blkId = Convert.ToInt64(playingElemNode.GetValue("BLOCK_ID"));
            currentElem.blkFileName = Convert.ToString(playingElemNode.GetValue("BLK_FILE_NAME"));
            currentElem.elemType = Convert.ToInt32(playingElemNode.GetValue("ELEM_TYPE"));

            currentElem.title = Convert.ToString(playingElemNode.GetValue("NAME"));
            currentElem.artist = Convert.ToString(playingElemNode.GetValue("ARTIST"));
            currentElem.posS10 = Convert.ToInt32(playingElemNode.GetValue("POS_S10"));

            // At position zero the stored element is cleared and no sequences start. The next
            // report with a nonzero position is then compared against the cleared element.
            if (currentElem.posS10 == 0)
            {
                CurrentPlayerElem.Clear();
                return;
            }

            // Uses PlayerElem's equality, so repeated progress reports for the same element start
            // nothing new.
            if (CurrentPlayerElem == currentElem)
                return;
            else
            {
                // The old next element is dropped because it belonged to the previous current
                // element.
                CurrentPlayerElem = currentElem;
                NextPlayerElem = null;
                PlayerDataChanged();
            }
        }

        private void PlayerDataChanged()
        {
            DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "Player data changed");

            // Taken before the schedule lookup so that the time spent on disk work counts toward
            // the element's age in the sequence threads.
            DateTime curTime = DateTime.Now;

            // The block path is split into a schedule folder and a day part. For example,
            // C:\root\folder\<day>\b1.blk gives pathName C:\root\folder and dateTimePath <day>. A
            // name with fewer than two backslashes logs a warning and stops here.
            int idxBlk = CurrentPlayerElem.blkFileName.LastIndexOf('\\');
            if (idxBlk == -1)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "Bad blkFileName", EVT_LOG_TYPE.DL_WARN);
                return;
            }
            string pathName = CurrentPlayerElem.blkFileName.Substring(0, idxBlk);
            int dateBegIndex = pathName.LastIndexOf('\\');
            if (dateBegIndex == -1)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "Bad dateBegIndex", EVT_LOG_TYPE.DL_WARN);
                return;
            }

            string dateTimePath = pathName.Substring(dateBegIndex + 1, idxBlk - dateBegIndex - 1);
            pathName = pathName.Substring(0, dateBegIndex);

            // DateTime.Parse uses the current culture and throws FormatException on an unparseable
            // day part. Nothing in this method catches it.
            DateTime scheduleDate = DateTime.Parse(dateTimePath);

            IScheduleFolder folder = ScheduleManager.GetScheduleFolder(pathName);
            
            if (folder == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName,
                    string.Format("Try to get schedule folder: {0}. IScheduleFolder is null.", pathName), EVT_LOG_TYPE.DL_WARN);
                return;
            }

            ISchedule schedule = folder.OpenSchedule(scheduleDate);
            if (schedule == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName,
                    string.Format("Try to load schedule on date {0}. ISchedule is null.", scheduleDate.ToShortDateString()), EVT_LOG_TYPE.DL_WARN);
                return;
            }

            bool foundNextElem = false;
            bool foundCurElem = false;

            // Blocks are scanned in schedule order and skipped until the one whose file name
            // matches case-insensitively. After the current element is found, the scan carries on
            // into later blocks to find the next element.
            foreach (IScheduleBlock block in schedule.Blocks)
            {
                if (!foundCurElem && (block.FileName.ToLower() != CurrentPlayerElem.blkFileName.ToLower()))
                    continue;

                // Block types above 16 are stored as 0.
                int blockType = block.Type <= 16 ? block.Type : 0;

                foreach (IMediaElem elem in block.Elements)
                {
                    if (!foundCurElem)
                    {
                        // The current element is matched by its id within the block, and its
                        // runtime and attributes are copied from the schedule entry.
                        foundCurElem = (elem.IdInScheduleBlock == CurrentPlayerElem.elemId);
                        if (foundCurElem)
                        {
                            CurrentPlayerElem.runtime = GetElemRuntimeDuration(elem.CurrentMarkup);
                            CurrentPlayerElem.blockType = blockType;
                            CurrentPlayerElem.blockUserAttribs = GetAttributesList(block.Values);
                            CurrentPlayerElem.elemUserAttribs = GetAttributesList((elem as IValueContainer)?.Values);
                            CurrentPlayerElem.playingElem = elem.IsVideo ? PlayingElem.Video : PlayingElem.Audio;
                        }
                        // The current element itself is never taken as its own next element.
                        continue;
                    }
                    // Only an element with the same type as the current one can become the next
                    // element.
                    if (Convert.ToInt32(elem.Type) != CurrentPlayerElem.elemType)
                        continue;

                    PlayerElem nextElem = new PlayerElem();
                    // The next element gets no position or runtime; only identity, names, type and
                    // attributes are filled in.
                    nextElem.elemId = Convert.ToInt32(elem.IdInScheduleBlock);
                    nextElem.blkFileName = block.FileName;
                    nextElem.elemType = Convert.ToInt32(elem.Type);

                    nextElem.blockType = blockType;
                    nextElem.title = elem.Name;
                    MedaElemHelper helper = new MedaElemHelper(elem);
                    nextElem.artist = helper.GetArtist();

                    nextElem.blockUserAttribs = GetAttributesList(block.Values);
                    nextElem.elemUserAttribs = GetAttributesList((elem as IValueContainer)?.Values);
                    nextElem.playingElem = elem.IsVideo ? PlayingElem.Video : PlayingElem.Audio;

                    NextPlayerElem = nextElem;
                    DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "Update next player element");

                    foundNextElem = true;
                    break;
                }
                
                // Ends the outer block loop as soon as the first matching next element is stored.
                if (foundNextElem)
                    break;
            }
            
            // Starts even when the current element was not found in the schedule. In that case
            // CurrentPlayerElem keeps only the fields read from the progress event.
            StartTitrationActionSequenceCheckerThread(curTime);
            
            schedule.Dispose();
        }

        /// <summary>
        /// Runs selection and thread start-up off the event thread, because stopping the old
        /// threads can wait for up to one 200 ms poll of each thread.
        /// </summary>
        private void StartTitrationActionSequenceCheckerThread(DateTime elemBeg)
        {
            List<object> titrationSequenceCheckerParams = new List<object>();
            // The list must hold exactly one DateTime, the shape TitrationActionSequenceChecker
            // checks for.
            titrationSequenceCheckerParams.Add(elemBeg);

            Thread th = new Thread(new ParameterizedThreadStart(TitrationActionSequenceChecker));
            th.Name = "TitrationActionSequenceCheckerThread";
            th.Start(titrationSequenceCheckerParams);
        }

        /// <summary>
        /// Raises the shared StopThreads flag and polls every 50 ms until every tracked thread has
        /// ended. The flag is then cleared so newly started threads run normally.
        /// </summary>
        private void CheckTitrationEventThreads()
        {
            // Monitor locks are re-entrant, so TitrationActionSequenceChecker can call this while
            // already holding the lock. While the wait runs, no new threads can be added.
            lock (TitrationThreadsLock)
            {
                if (TitrationEventThreads.Count != 0)
                {
                    StopThreads = true;

                    bool stopThreads = false;

                    while (!stopThreads)
                    {
                        Thread.Sleep(50);
                        // Sequence threads check StopThreads between 200 ms sleeps, so each loop
                        // round here usually takes a few polls.
                        stopThreads = !TitrationEventThreads.Exists((th) => th.IsAlive);
                    }
                    
                    TitrationEventThreads.Clear();
                }

                // Reset even when no threads were tracked, so a later thread never starts with a
                // stale stop request.
                StopThreads = false;
            }
        }

        private void TitrationActionSequenceChecker(object arg)
        {
            // The lock covers the whole body. Stopping old threads and starting new ones therefore
            // happen as one step, and checkers from quick element changes run one after another.
            lock (TitrationThreadsLock)
            try
            {
                if (arg == null)
                    return;
                List<object> param = (List<object>)arg;
                if (param.Count != 1)
                    return;
                DateTime elemBeg = (DateTime)param[0];

                // Stops the previous element's sequence threads before the new ones start.
                CheckTitrationEventThreads();
                
                // Reads CurrentPlayerElem as it is now, which may already be newer than the change
                // that started this thread.
                List<TitrationActionSequence> seqList = FindAvailableSequences(CurrentPlayerElem);
                if (seqList.Count == 0)
                    DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Can not find actionSequences on PlayerDataChanged for element: {0}", CurrentPlayerElem.ToString()));

                foreach (var seq in seqList)
                {
                    List<object> param1 = new List<object>();
                    // The five arguments are unpacked in this order by OnGenerateTitrationEvents:
                    // age since the change was detected, an empty list, a copy of the current
                    // element, a copy of the next element or null, and the sequence.
                    param1.Add(DateTime.Now - elemBeg);
                    param1.Add(new List<string>());
                    // The copies keep running threads unaffected when the shared fields are later
                    // replaced or cleared.
                    param1.Add(CurrentPlayerElem.Clone());
                    param1.Add(NextPlayerElem != null ? NextPlayerElem.Clone() : null);
                    param1.Add(seq);
                    
                    Thread th = new Thread(new ParameterizedThreadStart(OnGenerateTitrationEvents));
                    // Added to the tracked list before Start and under the lock, so a stop request
                    // can never miss a started thread.
                    TitrationEventThreads.Add(th);
                    th.Start(param1);                    
                }
            }
            catch (Exception exc)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Exception in TitrationActionSequenceChecker:{0}", exc.Message), EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// Copies name/value pairs into a dictionary, and a null source gives an empty one. Two
        /// values with the same name make Dictionary.Add throw ArgumentException, and a null Value
        /// throws when ToString is called on it.
        /// </summary>
        private Dictionary<string, string> GetAttributesList(System.Collections.IEnumerable values)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (values == null)
                return dict;
            foreach (IValue value in values)
            {
                dict.Add(value.Name, value.Value.ToString());
            }
            return dict;
        }

        private double GetElemRuntimeDuration(Markup markup)
        {
            // Playable runtime in seconds is the total samples minus the roll-in, roll-out, start-this and start-next marks,
            // divided by the sampling frequency. For example, 4,800,000 samples minus 480,000 of
            // marks at 48,000 Hz gives 90.00 s, rounded to two decimals.
            double runtime = markup.SmplTotalSize;
            runtime -= markup.GetMark(Markup.LabelId.ID_ROLL_IN);
            runtime -= markup.GetMark(Markup.LabelId.ID_ROLL_OUT);
            runtime -= markup.GetMark(Markup.LabelId.ID_START_THIS);
            runtime -= markup.GetMark(Markup.LabelId.ID_START_NEXT);
            // The division is in double, so a zero SamplingFrequency gives infinity or NaN rather
            // than an exception.
            runtime /= markup.SamplingFrequency;
            double runtimeRounded = Math.Round(runtime, 2, MidpointRounding.AwayFromZero);
            return runtimeRounded;
        }

        private TitrationActionSequence FindAvailableSequence(PlayerElem elem)
        {
            List<TitrationActionSequence> sequences = CaptionSettings.SequenceManager.ActionSequence;

            int elementAttributeMask = 0x08;
            int blockAttributeMask = 0x04;
            int elementMediaTypeMask = 0x02;
            int blockMediaTypeMask = 0x01;

            List<KeyValuePair<TitrationActionSequence, int>> avaliableSequencesMatchingWeight = new List<KeyValuePair<TitrationActionSequence, int>>();
            
            foreach (var sequence in sequences)
            {
                int matchingWeight = 0;

                if (string.IsNullOrEmpty(sequence.ElementUserAttribute) == false)
                {
                    string[] strNameValue = sequence.ElementUserAttribute.Split(new char[]{'='});
                    if (strNameValue.Length != 0)
                    {
                        string name = strNameValue[0];
                        string value = strNameValue.Length > 1 ? strNameValue[1] : "";

                        bool sameElemAttrib = elem.ContainsAttribute(name, value, true);
                        if (sameElemAttrib)
                            matchingWeight |= elementAttributeMask;
                    }
                }

                if (string.IsNullOrEmpty(sequence.BlockUserAttribute) == false)
                {
                    string[] strNameValue = sequence.BlockUserAttribute.Split(new char[] { '=' });
                    if (strNameValue.Length != 0)
                    {
                        string name = strNameValue[0];
                        string value = strNameValue.Length > 1 ? strNameValue[1] : "";

                        bool sameBlockAttrib = elem.ContainsAttribute(name, value, false);
                        if (sameBlockAttrib)
                            matchingWeight |= blockAttributeMask;
                    }
                }

                if (sequence.ElementMediaType != MediaType.MT_UNDEFINED && (int)sequence.ElementMediaType == elem.elemType)
                {
                    matchingWeight |= elementMediaTypeMask;
                }

                if (sequence.BlockMediaType != BlockMediaType.UNDEFINED && (int)sequence.BlockMediaType == elem.blockType)
                {
                    matchingWeight |= blockMediaTypeMask;
                }

                if (matchingWeight != 0)
                    avaliableSequencesMatchingWeight.Add(new KeyValuePair<TitrationActionSequence, int>(sequence, matchingWeight));
            }

            avaliableSequencesMatchingWeight.Sort((KeyValuePair<TitrationActionSequence, int> itemLeft, KeyValuePair<TitrationActionSequence, int> itemRight) =>
                {
                    if (itemLeft.Value >= itemRight.Value)
                        return 0;
                    return 1;
                });

            if (avaliableSequencesMatchingWeight.Count <= 0)
                return null;

            return avaliableSequencesMatchingWeight[avaliableSequencesMatchingWeight.Count - 1].Key;
        }

        /// <summary>
        /// A sequence qualifies only if it sets at least one criterion and every criterion it sets
        /// matches. For example, a sequence with ElementUserAttribute Genre=Jazz and an element
        /// media type needs 0x0A. If only the attribute matches, the weight is 0x08 and the
        /// sequence is rejected. A sequence with no criteria has weight 0 and is never chosen.
        /// </summary>
        private List<TitrationActionSequence> FindAvailableSequences(PlayerElem elem)
        {
            List<TitrationActionSequence> sequences = CaptionSettings.SequenceManager.ActionSequence;

            List<TitrationActionSequence> sequencesSelected = new List<TitrationActionSequence>();

            int elementAttributeMask = 0x08;
            int blockAttributeMask = 0x04;
            int elementMediaTypeMask = 0x02;
            int blockMediaTypeMask = 0x01;

            foreach (var sequence in sequences)
            {
                // проверка по типу элемента/блока
                int matchingWeight = 0;
                // Each bit set here marks a criterion the sequence defines, using the same bit
                // values as matchingWeight.
                int necessaryMatches = 0;
                if (!string.IsNullOrEmpty(sequence.ElementUserAttribute))
                    necessaryMatches |= elementAttributeMask;

                if (!string.IsNullOrEmpty(sequence.BlockUserAttribute))
                    necessaryMatches |= blockAttributeMask;

                if (sequence.ElementMediaType != MediaType.MT_UNDEFINED)
                    necessaryMatches |= elementMediaTypeMask;

                if (sequence.BlockMediaType != BlockMediaType.UNDEFINED)
                    necessaryMatches |= blockMediaTypeMask;
                
                if (!string.IsNullOrEmpty(sequence.ElementUserAttribute))
                {
                    // Splits on '='. The text a=b=c gives name a and value b with the rest
                    // ignored, and text without '=' gives an empty value.
                    string[] strNameValue = sequence.ElementUserAttribute.Split(new char[] { '=' });
                    if (strNameValue.Length != 0)
                    {
                        string name = strNameValue[0];
                        string value = strNameValue.Length > 1 ? strNameValue[1] : "";

                        // The last argument is true for the element's attributes and false for the
                        // block's, matching the two calls below.
                        bool sameElemAttrib = elem.ContainsAttribute(name, value, true);
                        if (sameElemAttrib)
                            matchingWeight |= elementAttributeMask;
                    }
                }

                if (!string.IsNullOrEmpty(sequence.BlockUserAttribute))
                {
                    string[] strNameValue = sequence.BlockUserAttribute.Split(new char[] { '=' });
                    if (strNameValue.Length != 0)
                    {
                        string name = strNameValue[0];
                        string value = strNameValue.Length > 1 ? strNameValue[1] : "";

                        bool sameBlockAttrib = elem.ContainsAttribute(name, value, false);
                        if (sameBlockAttrib)
                            matchingWeight |= blockAttributeMask;
                    }
                }

                // The media type enum is compared by its integer value with the type read from the
                // progress event.
                if (sequence.ElementMediaType != MediaType.MT_UNDEFINED && (int)sequence.ElementMediaType == elem.elemType)
                {
                    matchingWeight |= elementMediaTypeMask;
                }

                if (sequence.BlockMediaType != BlockMediaType.UNDEFINED && (int)sequence.BlockMediaType == elem.blockType)
                {
                    matchingWeight |= blockMediaTypeMask;
                }

                if (matchingWeight != 0 && matchingWeight == necessaryMatches)
                    sequencesSelected.Add(sequence);
            }

            // выделение последовательностей с максимальным приоритетом в группе

            Dictionary<string, List<TitrationActionSequence>> groups = new Dictionary<string, List<TitrationActionSequence>>();
            foreach (var sequence in sequencesSelected)
            {
                // Sequences are grouped by their Group string. A null Group makes the dictionary
                // throw ArgumentNullException.
                if (!groups.ContainsKey(sequence.Group))
                    groups.Add(sequence.Group, new List<TitrationActionSequence>());
                groups[sequence.Group].Add(sequence);
            }

            List<TitrationActionSequence> sequencesResult = new List<TitrationActionSequence>();

            foreach (var group in groups)
            {
                // The ascending sort puts the highest priority last, and every sequence sharing it
                // is kept. For example, priorities 1, 3, 3 keep both sequences with priority 3.
                group.Value.Sort((TitrationActionSequence item1, TitrationActionSequence item2) =>
                {
                    return item1.Priority.CompareTo(item2.Priority);
                });

                int maxPriority = group.Value[group.Value.Count - 1].Priority;
                sequencesResult.AddRange(group.Value.FindAll((item) => item.Priority == maxPriority));
            }

            return sequencesResult;
        }

        /// <summary>
        /// Runs one action sequence for one element on its own thread. It sleeps until each
        /// action's start time, then sends the action, and ends early or skips waits once
        /// StopThreads is raised. Any exception is logged and ends the thread.
        /// </summary>
        [MTAThread]
        private void OnGenerateTitrationEvents(object arg)
        {
            try
            {
                DebugLog.DoDbgLog(
                    "ManCamSystem", 
                    EventEndPointName, 
                    "Start OnGenerateTitrationEvents");

                List<object> args = (List<object>)arg;

                if (args == null)
                {
                    DebugLog.DoDbgLog(
                        "ManCamSystem",
                        EventEndPointName, "Bad args on GenerateTitrationEvents", EVT_LOG_TYPE.DL_ERROR);
                    return;
                }
                // The argument list is built in TitrationActionSequenceChecker and must have
                // exactly five entries.
                if (args.Count != 5)
                {
                    DebugLog.DoDbgLog(
                        "ManCamSystem",
                        EventEndPointName, "Args.Count != 5 on GenerateTitrationEvents", EVT_LOG_TYPE.DL_ERROR);
                    return;
                }
                TimeSpan elemAge = (TimeSpan)args[0];
                List<string> executedElements = (List<string>)args[1];
                PlayerElem currentElem = (PlayerElem)args[2];
                PlayerElem nextElem = (PlayerElem)args[3];
                TitrationActionSequence seq = (TitrationActionSequence)args[4];

                if (currentElem == null)
                {
                    DebugLog.DoDbgLog("ManCamSystem", EventEndPointName,
                        "CurrentElem is null on GenerateTitrationEvents", EVT_LOG_TYPE.DL_WARN);
                    return;
                }

                if (seq == null)
                {
                    DebugLog.DoDbgLog("ManCamSystem", EventEndPointName,
                        string.Format("Can not find actionSequence on GenerateTitrationEvents for element: {0}", currentElem.ToString()));
                    return;
                }

                if (seq.ActionSequence.Count == 0)
                {
                    DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, 
                        string.Format("ActionSequence Count is 0 for element: {0}", currentElem.ToString()), EVT_LOG_TYPE.DL_WARN);
                    return;
                }

                bool forceStop = false;
                // lastRunning is the element time, in seconds, already used up by the age at start
                // and by earlier delays. Seconds offsets are measured against it.
                double lastRunning = elemAge.TotalSeconds;

                foreach (var action in seq.ActionSequence)
                {
                    // An action reference may name either an action's Id or its Name, and the
                    // first match in the action list wins.
                    var titrationAction = CaptionSettings.ActionManager.Actions.Find((titrAct) => titrAct.Id == action.TitrationActionId || titrAct.Name == action.TitrationActionId);
                    
                    if (titrationAction == null)
                    {
                        DebugLog.DoDbgLog("ManCamSystem", EventEndPointName,
                            string.Format("TitrationAction is null for action: {0}", action.TitrationActionId));
                        continue;
                    }

                    double elemDurS10 = currentElem.runtime; // duration in seconds

                    double startActionTimeS10 = 0f;
                    // For example, with an age of 1 s and a seconds offset of 5 from the start,
                    // the wait is 4 s and lastRunning becomes 5. A later end-based offset of 10 on
                    // a 90 s element then waits 90 - 10 - 5 = 75 s. A percentage offset of 50
                    // waits 45 s whatever lastRunning is. A negative result means the action is
                    // sent at once.
                    if (action.IsSecondsOffset)
                    {
                        startActionTimeS10 = action.ExecuteElementType == ExecuteElementType.EndElement ? 
                            elemDurS10 - action.OffsetValue - lastRunning : 
                            action.OffsetValue - lastRunning;
                    }
                    else
                    {
                        double startActionTimeS10Percentage = action.OffsetValue * elemDurS10 / 100;
                        startActionTimeS10 = action.ExecuteElementType == ExecuteElementType.EndElement ? 
                            elemDurS10 - startActionTimeS10Percentage : 
                            startActionTimeS10Percentage;                        
                    }
                    
                    DateTime start = DateTime.Now + TimeSpan.FromSeconds(startActionTimeS10);

                    // Polls every 200 ms. After one forced stop, later actions skip their waits
                    // entirely.
                    while (!forceStop && DateTime.Now < start)
                    {
                        if (StopThreads)
                        {
                            DebugLog.DoDbgLog(
                                "ManCamSystem", 
                                EventEndPointName, 
                                string.Format("Forced stop before execute action: {0}", titrationAction.Name));
                            forceStop = true;
                            break;
                        }
                        Thread.Sleep(200);
                    }

                    // After a forced stop, actions whose CmdStatus is NotExecute are skipped, and
                    // all other actions are sent at once without waiting.
                    if (forceStop && action.CmdStatus == CommandStatus.NotExecute)
                    {
                        continue;
                    }
                    // выполняем действия
                    DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Execute action:{0}", titrationAction.Name));
                    SendActionMessage(titrationAction, currentElem, nextElem);
                    lastRunning += startActionTimeS10;
                }
            }
            catch (Exception exc)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Exception in OnGenerateTitrationEvents:{0}", exc.Message), EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// Builds one status event for the action's device controller, with a simple_action node
        /// per simple action and a param node per parameter. A device name missing from DevicesMap
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        public void SendActionMessage(TitrationAction action, PlayerElem currentElem, PlayerElem nextElem)
        {
            // находим адрес контроллера

            string ctrlAddress = GetModuleAddress(CaptionSettings.DevicesMap[action.DeviceName]);

            // шлем команду контроллеру

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = StatusEventName;
            evt.Receiver = ctrlAddress;

            foreach (var simpleAction in action.SimpleActions)
            {
                IValueContainer actionNode = evt.CreateNode("simple_action", "");

                actionNode.SetValue("cmd", simpleAction.Cmd);
                actionNode.SetValue("ctrl_id", simpleAction.DeviceId);
                // Tells the controller whether the current element is video or audio, as the
                // integer value of PlayingElem.
                actionNode.SetValue("elem_type", Convert.ToInt32(currentElem.playingElem));

                foreach (var param in simpleAction.Params)
                {
                    var paramNode = actionNode.CreateNode("param", "");
                    
                    paramNode.SetValue("id", param.Key);
                    // The template is lowercased so placeholders match in any case; for example,
                    // %C.Title% is filled by %c.title%. The values put in keep their own case.
                    string value = param.Value.ToLower();

                    #region Titration
                    
                    value = value.Replace("%c.artist%", currentElem.artist);
                    value = value.Replace("%c.title%", currentElem.title);
                    
                    // %video% is filled only from an element attribute named exactly Video.
                    if (currentElem.elemUserAttribs.ContainsKey("Video"))
                        value = value.Replace("%video%", currentElem.elemUserAttribs["Video"]);

                    // Attribute keys are lowercased to match the lowercased template. An attribute
                    // Mood with value Calm replaces %c.elem.mood% with Calm.
                    foreach (var userAttrib in currentElem.elemUserAttribs)
                        value = value.Replace(string.Format("%c.elem.{0}%", userAttrib.Key.ToLower()), userAttrib.Value);
                    foreach (var userAttrib in currentElem.blockUserAttribs)
                        value = value.Replace(string.Format("%c.block.{0}%", userAttrib.Key.ToLower()), userAttrib.Value);


                    // With no next element, any %n.*% placeholders stay in the sent text in
                    // lowercase.
                    if (nextElem != null)
                    {
                        value = value.Replace("%n.artist%", nextElem.artist);
                        value = value.Replace("%n.title%", nextElem.title);

                        foreach (var userAttrib in nextElem.elemUserAttribs)
                            value = value.Replace(string.Format("%n.elem.{0}%", userAttrib.Key.ToLower()), userAttrib.Value);
                        foreach (var userAttrib in nextElem.blockUserAttribs)
                            value = value.Replace(string.Format("%n.block.{0}%", userAttrib.Key.ToLower()), userAttrib.Value);
                    }

                    // If nothing was replaced, the original value is sent unchanged, so Logo stays
                    // Logo. Otherwise the fixed text around the replacements stays lowercased.
                    value = value == param.Value.ToLower() ? param.Value : value;

                    #endregion Titration

                    paramNode.SetValue("value", value);
                }
            }

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Sends a remote command with placeholder values supplied by the caller. It checks the
        /// device name first and sends no elem_type.
        /// </summary>
        private void SendInternalActionMessage(TitrationAction action, List<KeyValuePair<string, string>> pars)
        {
            // находим адрес контроллера

            if (!CaptionSettings.DevicesMap.ContainsKey(action.DeviceName))
            {
                DebugLog.DoDbgLog(
                    "ManCamSystem", 
                    EventEndPointName,
                    string.Format("Can`t find device with name:{0}", action.DeviceName));
                return;
            }

            string ctrlAddress = GetModuleAddress(CaptionSettings.DevicesMap[action.DeviceName]);

            // шлем команду контроллеру

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = StatusEventName;
            evt.Receiver = ctrlAddress;

            foreach (var simpleAction in action.SimpleActions)
            {
                IValueContainer actionNode = evt.CreateNode("simple_action", "");

                actionNode.SetValue("cmd", simpleAction.Cmd);
                actionNode.SetValue("ctrl_id", simpleAction.DeviceId);

                foreach (var param in simpleAction.Params)
                {
                    var paramNode = actionNode.CreateNode("param", "");

                    paramNode.SetValue("id", param.Key);
                    string value = param.Value.ToLower();

                    #region Titration

                    // Each key is matched as %key% in lowercase; for example, text_0 fills
                    // %text_0%.
                    foreach (var p in pars)
                        value = value.Replace(string.Format("%{0}%", p.Key.ToLower()), p.Value);

                    value = value == param.Value.ToLower() ? param.Value : value;

                    #endregion Titration

                    paramNode.SetValue("value", value);
                }
            }

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Collects the msg values from every executed_collect container in the event, in order.
        /// Subscribers are called even when the list is empty.
        /// </summary>
        private void ExtractExecutedDriverData(IEvent evt)
        {
            List<string> resultList = new List<string>();

            foreach (IValueContainer elem in evt)
            {
                if (elem.ContainerName != "executed_collect")
                    continue;

                foreach (IValue valueObj in elem.Values)
                {
                    if (valueObj.Name == "msg")
                        resultList.Add(Convert.ToString(valueObj.Value));
                }
            }

            if (OnExecutedCommandResultList != null)
                OnExecutedCommandResultList.Invoke(resultList);
        }

        private void CheckCommandFromCCm(IEvent evt)
        {
            // Only two commands are handled; any other cmd value is ignored.
            string cmd = Convert.ToString(evt.GetValue("cmd"));

            switch (cmd)
            {
                case "UpdateTitrationText":
                    PlayTitration(evt);
                    break;
                case "PlayMovieClip":
                    PlayMovieClip(evt);
                    break;
            }
        }

        private void PlayTitration(IEvent evt)
        {
            // Unlike sequence actions, remote commands find their action by Name only.
            string titrationAction = Convert.ToString(evt.GetValue("action_name"));

            TitrationAction titrAction = CaptionSettings.ActionManager.Actions.Find((act) => act.Name == titrationAction);
            if(titrAction == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Can`t find titration action: {0}", titrationAction), EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            List<KeyValuePair<string, string>> pars = new List<KeyValuePair<string, string>>();
            
            string value = Convert.ToString(evt.GetValue("text"));
            // The text is split on ';', so Hello;World sets text_0 to Hello and text_1 to World. A
            // missing text value becomes an empty string, giving one empty text_0.
            string[] valList = value.Split(';');
            for (int i = 0; i < valList.Length; ++i )
            {
                pars.Add(new KeyValuePair<string, string>(string.Format("text_{0}", i), valList[i]));
            }

            SendInternalActionMessage(titrAction, pars);
        }

        private void PlayMovieClip(IEvent evt)
        {
            string titrationAction = Convert.ToString(evt.GetValue("action_name"));

            TitrationAction titrAction = CaptionSettings.ActionManager.Actions.Find((act) => act.Name == titrationAction);
            if (titrAction == null)
            {
                DebugLog.DoDbgLog(
                    "ManCamSystem", 
                    EventEndPointName, 
                    string.Format("Can`t find action with name:{0}", titrationAction), 
                    EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            // With no parameters to substitute, every configured parameter value is sent exactly
            // as written.
            List<KeyValuePair<string, string>> pars = new List<KeyValuePair<string, string>>();

            SendInternalActionMessage(titrAction, pars);
        }

        #endregion
    }
}
