/*
 * Provides the view objects used to choose camera views from detector activity, together with a
 * lock-guarded list that manages them. TimeCounter measures the seconds since it was started.
 * MicrophoneView runs timed state changes that CheckState drives from ViewLogicParam thresholds
 * given in milliseconds. CommonView has a single timed change, and PlayerView only stores the
 * state it is given. CameraControlManager keeps the devices in a list. On CheckState it first lets
 * each device advance its own state, then picks the highest-priority group and moves long-active
 * devices in that group to ActiveSwitch.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects
{
    public class TimeCounter
    {
        /// <summary>
        /// Null means stopped. The start time is taken from local DateTime.Now.
        /// </summary>
        private DateTime? timeCounter;

        public void StartTimeCounter()
        {
            // Calling this again overwrites the start time, so counting begins from zero again.
            timeCounter = DateTime.Now;
        }

        public void ResetTimeCounter()
        {
            timeCounter = null;
        }

        /// <summary>
        /// For example, a counter started 2.5 seconds ago returns 2.5, and a stopped counter
        /// returns 0.0.
        /// </summary>
        public double GetActiveTime()
        {
            if (!IsActive())
                return 0.0;

            return (DateTime.Now - timeCounter.Value).TotalSeconds;
        }

        public bool IsActive()
        {
            return timeCounter != null;
        }
    }

    public class MicrophoneView : IDevice
    {
        /// <summary>
        /// Changed here only through the setter and ResetSwitchCount.
        /// </summary>
        private long switchCount = 0;
        private ICustomItem activeDetector;

        private DeviceMap deviceMap;
        private DetectorState detectorState;

        private TimeCounter stateTimeCounter = new TimeCounter();  // show time in the current state.
        private TimeCounter activeTimeCounter = new TimeCounter(); // show full time total active state.

        public MicrophoneView(DeviceMap devMap, ICustomItem detectItem, DetectorState detectorState)
        {
            deviceMap = devMap;
            activeDetector = detectItem;

            // The initial state goes through UpdateState. If it equals the enum's default value,
            // UpdateState returns early and no timer starts.
            UpdateState(detectorState);
        }

        public string Id
        {
            get { return deviceMap.Id; }
        }

        public DeviceMap DeviceMap
        {
            get { return deviceMap; }
        }

        public DetectorState State
        {
            get { return detectorState; }
        }

        public DetectorPriority Priority
        {
            get { return deviceMap.Priority; }
        }

        public double StateActiveTime
        {
            get
            {
                return stateTimeCounter.GetActiveTime();
            }
        }

        public double FullActiveTime
        {
            get
            {
                return activeTimeCounter.GetActiveTime();
            }
        }

        public long SwitchCount
        {
            get
            {
                return switchCount;
            }
            set
            {
                switchCount = value;
            }
        }

        /// <summary>
        /// Thresholds are in milliseconds and are divided by 1000. For example, ChangeToActiveMic
        /// 1500 means Activating must last 1.5 s before the state becomes NeedMapToCamera. The
        /// else-if chain makes at most one change per call.
        /// </summary>
        public void CheckState(ViewLogicParam param)
        {
            if ((detectorState == DetectorState.Activating) &&
                (param.IsChangeToActiveMic) &&
                (StateActiveTime >= (param.ChangeToActiveMic / 1000.0)))
            {
                UpdateState(DetectorState.NeedMapToCamera);
            }
            else if ((detectorState == DetectorState.Deactivating) &&
                     (param.IsSwitchToCmnView1) &&
                     (StateActiveTime >= (param.SwitchToCmnView1 / 1000.0)))
            {
                UpdateState(DetectorState.NotActive);
            }
            else if ((detectorState == DetectorState.MapToCamera) &&
                     (param.IsMinHoldLargeView) &&
                     (StateActiveTime >= (param.MinHoldLargeView / 1000.0)))
            {
                UpdateState(DetectorState.ActiveSwitch);
            }
        }

        public void UpdateState(DetectorState state)
        {
            if (state == detectorState)
                return;

            // Deactivating is refused while the current state orders below MapToCamera.
            if ((state == DetectorState.Deactivating) && (detectorState < DetectorState.MapToCamera))
                return;

            // Every accepted change restarts the state timer, including the redirected case below.
            stateTimeCounter.StartTimeCounter();

            // A device that is activated while Deactivating goes straight to MapToCamera and skips
            // the Activating delay.
            if ((detectorState == DetectorState.Deactivating) && (state == DetectorState.Activating))
            {
                state = DetectorState.MapToCamera;
            }

            // The full timer starts only on crossing from below MapToCamera to MapToCamera or
            // above, so moves among the upper states keep it running.
            if ((state >= DetectorState.MapToCamera) && (detectorState < DetectorState.MapToCamera))
            {
                activeTimeCounter.StartTimeCounter();
            }

            // Any state below MapToCamera clears the full timer, so FullActiveTime reads 0.
            if (state < DetectorState.MapToCamera)
            {
                activeTimeCounter.ResetTimeCounter();
            }

            detectorState = state;
        }

        public void ResetSwitchCount()
        {
            switchCount = 0;
        }

        public bool DetectorExists(string detectorId)
        {
            // Compares against the detector item given to the constructor.
            return ((activeDetector != null) && (activeDetector.Id == detectorId));
        }
    }

    public class PlayerView : IDevice
    {
        private long switchCount = 0;
        private ICustomItem activeDetector;

        private DeviceMap deviceMap;
        /// <summary>
        /// No timers are kept, so both active times always read 0. CheckSeveralActiveMics therefore
        /// counts a player only when the threshold is 0 or less.
        /// </summary>
        private DetectorState detectorState = DetectorState.NeedMapToCamera;

        public PlayerView(DeviceMap devMap, ICustomItem detectItem)
        {
            deviceMap = devMap;
            activeDetector = detectItem;
        }

        /// <summary>
        /// Unlike the other views, Id comes from the detector item, so Find and Remove match a
        /// player by its detector's Id.
        /// </summary>
        public string Id
        {
            get
            {
                return activeDetector.Id;
            }
        }

        public DeviceMap DeviceMap
        {
            get { return deviceMap; }
        }

        public DetectorState State
        {
            get { return detectorState; }
        }

        /// <summary>
        /// A player without a device map ranks as Low.
        /// </summary>
        public DetectorPriority Priority
        {
            get
            {
                if (deviceMap == null)
                    return DetectorPriority.Low;
                else
                    return deviceMap.Priority;
            }
        }

        public double StateActiveTime
        {
            get
            {
                return 0;
            }
        }

        public double FullActiveTime
        {
            get
            {
                return 0;
            }
        }

        public long SwitchCount
        {
            get
            {
                return switchCount;
            }
            set
            {
                switchCount = value;
            }
        }

        public void CheckState(ViewLogicParam param)
        {
        }

        /// <summary>
        /// Accepts any state, with no guard and no timer.
        /// </summary>
        public void UpdateState(DetectorState state)
        {
            detectorState = state;
        }

        public void ResetSwitchCount()
        {
            switchCount = 0;
        }

        public bool DetectorExists(string detectorId)
        {
            return ((activeDetector != null) && (activeDetector.Id == detectorId));
        }
    }

    public class CommonView : IDevice
    {
        private long switchCount = 0;

        private DeviceMap deviceMap;
        private DetectorState detectorState;

        private TimeCounter timeCounter = new TimeCounter();

        public CommonView(DeviceMap devMap)
        {
            deviceMap = devMap;
            // The constructor enters NeedMapToCamera through UpdateState. This starts the timer
            // unless that state is the enum's default value.
            UpdateState(DetectorState.NeedMapToCamera);
        }

        public string Id
        {
            get { return deviceMap.Id; }
        }

        public DeviceMap DeviceMap
        {
            get { return deviceMap; }
        }

        public DetectorState State
        {
            get { return detectorState; }
        }

        public DetectorPriority Priority
        {
            get
            {
                return deviceMap.Priority;
            }
        }

        public long SwitchCount
        {
            get
            {
                return switchCount;
            }
            set
            {
                switchCount = value;
            }
        }

        public double StateActiveTime
        {
            get
            {
                return timeCounter.GetActiveTime();
            }
        }

        public double FullActiveTime
        {
            get {return 0; }
        }

        /// <summary>
        /// The only timed change: MapToCamera becomes ActiveSwitch after MinHoldCmnView
        /// milliseconds.
        /// </summary>
        public void CheckState(ViewLogicParam param)
        {
            if ((detectorState == DetectorState.MapToCamera) &&
                (param.IsMinHoldCmnView) &&
                (StateActiveTime >= (param.MinHoldCmnView / 1000.0)))
            {
                UpdateState(DetectorState.ActiveSwitch);
            }
        }
       
        public void UpdateState(DetectorState state)
        {
            if (state == detectorState)
                return;

            // The timer restarts only on a real change, because equal states return early above.
            timeCounter.StartTimeCounter();
            detectorState = state;
        }

        public void ResetSwitchCount()
        {
            switchCount = 0;
        }

        public bool DetectorExists(string detectorId)
        {
            // Always false, so FindAllByDetectorId never returns common views.
            return false;
        }
    }

    public class CameraControlManager
    {
        /// <summary>
        /// Every instance method takes this lock around devicesList.
        /// </summary>
        private Object locker = new Object();
        public List<IDevice> devicesList = new List<IDevice>();

        public CameraControlManager(){}

        public void Add(IDevice device)
        {
            lock (locker)
            {
                devicesList.Add(device);
            }
        }

        public void Remove(String deviceId)
        {
            lock (locker)
            {
                // Removes every device with this Id, not just the first one.
                devicesList.RemoveAll(dev => dev.Id == deviceId);
            }
        }

        public void Clear()
        {
            lock (locker)
            {
                devicesList.Clear();
            }
        }

        public IDevice Find(string deviceId)
        {
            lock (locker)
            {
                return devicesList.Find(dev => dev.Id == deviceId);
            }
        }

        public List<IDevice> FindAll(string deviceId)
        {
            lock (locker)
            {
                // The returned lists are new lists, but the IDevice objects in them are the same
                // ones held in devicesList.
                return devicesList.FindAll(dev => dev.Id == deviceId);
            }
        }

        public List<IDevice> FindAllByDetectorId(string detectorId)
        {
            lock (locker)
            {
                return devicesList.FindAll(dev => dev.DetectorExists(detectorId));
            }
        }

        public IDevice FindByMap(DeviceMap devMap)
        {
            lock (locker)
            {
                // A null map, on either side, never matches.
                return devicesList.Find(dev => ((dev.DeviceMap != null) && (devMap != null) && (dev.DeviceMap.Id == devMap.Id)));
            }
        }

        public List<IDevice> FindCmnViews()
        {
            lock (locker)
            {
                return devicesList.FindAll(dev => (dev is CommonView));
            }
        }

        /// <summary>
        /// Returns the CommonView with the lowest SwitchCount, or null if there is none. The strict
        /// comparison keeps the earlier device on ties. For example, counts 3, 1, 1 return the
        /// first view with 1.
        /// </summary>
        public IDevice FindMinCmnView()
        {
            lock (locker)
            {
                IDevice device = null;

                foreach (IDevice item in devicesList)
                {
                    if (item is CommonView)
                    {
                        if (device == null)
                        {
                            device = item;
                        }
                        else
                        {
                            device = (device.SwitchCount > item.SwitchCount) ? item : device;
                        }
                    }
                }

                return device;
            }
        }

        public IDevice FindPlayer()
        {
            lock (locker)
            {
                return devicesList.Find(dev => (dev is PlayerView));
            }
        }

        public List<IDevice> FindMicrophonesView()
        {
            lock (locker)
            {
                return devicesList.FindAll(dev => (dev is MicrophoneView));
            }
        }

        /// <summary>
        /// Each device's own timed changes run first. The group rule is then applied to the
        /// highest-priority devices.
        /// </summary>
        public void CheckState(ViewLogicParam param)
        {
            lock (locker)
            {
                foreach (IDevice item in devicesList)
                {
                    item.CheckState(param);
                }

                // SelectPriorityDevices sorts devicesList itself, so the stored order follows
                // priority after each call.
                var devices = SelectPriorityDevices(devicesList);

                if (CheckSeveralActiveMics(param, devices))
                {
                    // Devices in Deactivating are left alone. The others get ActiveSwitch once
                    // their FullActiveTime reaches the threshold.
                    devices.ForEach(dev =>
                    {
                        if (dev.State == DetectorState.Deactivating)
                            return;

                        if ((param.IsSwitchToCmnViewWhenSeveralActiveMics) &&
                            ((param.SwitchToCmnViewWhenSeveralActiveMics / 1000.0) <= dev.FullActiveTime))

                            dev.UpdateState(DetectorState.ActiveSwitch);
                    });
                }
            }
        }

        public List<IDevice> FindByState(DetectorState state)
        {
            lock (locker)
            {
                return devicesList.FindAll(dev => (dev.State == state));
            }
        }

        /// <summary>
        /// Sorts in place by descending Priority. On equal Priority, a PlayerView is counted as
        /// Priority+1, so it comes before other devices. A null item compares equal to anything. An
        /// exception from Sort is logged and not rethrown.
        /// </summary>
        public static void Sort(List<IDevice> devices)
        {
            try
            {
                devices.Sort((IDevice itemLeft, IDevice itemRight) =>
                {
                    if (itemLeft == null || itemRight == null)
                        return 0;

                    if (itemLeft.Priority == itemRight.Priority)
                    {
                        int left = (int)((itemLeft is PlayerView) ? (itemLeft.Priority + 1) : itemLeft.Priority);
                        int right = (int)((itemRight is PlayerView) ? (itemRight.Priority + 1) : itemRight.Priority);

                        if (left == right)
                        {
                            return 0;
                        }
                        else if (left >= right)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else if (itemLeft.Priority >= itemRight.Priority)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                });
            }
            catch (Exception e)
            {
                Sys.DebugLog.DoDbgLog("ManCamSystem", "SortException", e.Message, Sys.EVT_LOG_TYPE.DL_ERROR);
            }
        }

        public static List<IDevice> SelectPriorityDevices(List<IDevice> devices)
        {
            if (devices.Count == 0)
                return devices;         

            Sort(devices);

            // After the sort, the first device holds the highest priority in the list.
            DetectorPriority highPriority = devices[0].Priority;

            // For example, priorities High, High, Low return the two High devices.
            return devices.FindAll(device => device.Priority == highPriority);
        }

        /// <summary>
        /// Returns false whenever the flag is off, because then nothing matches. For example, with
        /// a threshold of 2000, true needs two or more devices whose FullActiveTime is at least 2.0
        /// s.
        /// </summary>
        public static bool CheckSeveralActiveMics(ViewLogicParam param, List<IDevice> devices)
        {
            // Выбираем все устройства, кторые длятся больше чем параметр param.SwitchToCmnViewWhenSeveralActiveMics (задержка переходв на CmnView-1 при нескольких активных микрофонов)
            List<IDevice> activeItems = devices.FindAll(dev => (param.IsSwitchToCmnViewWhenSeveralActiveMics && (param.SwitchToCmnViewWhenSeveralActiveMics / 1000.0) <= dev.FullActiveTime));

            // Если в списке два или более AM
            return (activeItems.Count >= 2);
        }
    }
}
