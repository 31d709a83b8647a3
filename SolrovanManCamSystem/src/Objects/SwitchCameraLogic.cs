/*
 * Picks which camera a scene shows from detector states, mostly microphones, and announces each
 * switch. UpdateDetectorsStatus applies each batch of states on its own thread, and each thread
 * waits for the one started before it, so batches land in call order. MonitorStart loads the
 * scene's common views into the device manager and starts a loop that polls every 50 ms, asks
 * GetViewDevice for a target and switches through SwitchView. Updates and the loop share one lock
 * over the device manager and device states. Both paths do nothing unless the current camera is in
 * automatic mode.
 */
namespace Solrovan.ManCamSystem.Objects
{
    using Solrovan.Sys;
    using System;
    using System.Collections.Generic;
    using System.Threading;


    public class SwitchCameraLogic
    {
        private const string ModuleName = "ManCamSystem";

        /// <summary>
        /// Both events are raised on the monitor thread while the lock is held, so detector updates
        /// wait until the handlers return.
        /// </summary>
        public event SwitchView OnSwitchView = null;
        public event EnterTitration OnEnterTitration;
        private Thread switchMonitorThread;
        /// <summary>
        /// Set by MonitorStop and cleared by MonitorStart just before the loop is created; it
        /// starts false, so SwitchMonitorState reads true before any monitor has run.
        /// </summary>
        private bool stopSwitchMonitorThread = false;

        /// <summary>
        /// Guards the device manager and device states between update threads and the monitor loop.
        /// </summary>
        private object locker = new object();
        /// <summary>
        /// AutomaticMode gates every update and monitor path, and ActiveCameraId holds the virtual
        /// device id now on screen.
        /// </summary>
        private UsingCamera currentCamera = new UsingCamera();
        private CameraControlManager ccm = new CameraControlManager();
        private ISceneItem activeScene;

        /// <summary>
        /// Update threads in start order; each new thread waits for the last one in this list.
        /// </summary>
        private List<Thread> updateDetectorStateThreadQueue = new List<Thread>();

        public SwitchCameraLogic(ISceneItem sceneItem)
        {
            activeScene = sceneItem;
            currentCamera.ActiveSceneId = sceneItem.Id;
        }

        /// <summary>
        /// Reflects only the stop flag, not whether a monitor thread is alive.
        /// </summary>
        public bool SwitchMonitorState
        {
            get { return !stopSwitchMonitorThread; }
        }

        public UsingCamera CurrentCamera
        {
            get { return currentCamera; }
            set { currentCamera = value; }
        }

        public ISceneItem ActiveScene
        {
            get { return activeScene; }
            // Setting the same scene, matched by Id, is a no-op; otherwise a running monitor is
            // stopped and restarted around the swap, because the loop reads the scene's parameters
            // only once when it starts.
            set
            {
                ISceneItem freshScene = value;
                if (activeScene != null
                    && freshScene != null
                    && freshScene.Id == activeScene.Id)
                { return; }

                // Read before MonitorStop, which sets the stop flag and so would change the
                // result.
                bool isSwitchMonitorActive = SwitchMonitorState;
                if (isSwitchMonitorActive) MonitorStop();
                activeScene = freshScene;
                if (isSwitchMonitorActive) MonitorStart();
            }
        }

        /// <summary>
        /// Thin wrappers over the device manager; the update thread calls these while it holds the
        /// lock.
        /// </summary>
        public void AddDevice(IDevice dev) { ccm.Add(dev); }
        public IDevice FindDevice(string deviceId) { return ccm.Find(deviceId); }
        public List<IDevice> FindDevices(string deviceId) { return ccm.FindAll(deviceId); }
        public List<IDevice> FindDevicesByDetectorId(string detectorId) { return ccm.FindAllByDetectorId(detectorId); }

        public void UpdateDetectorsStatus(Dictionary<ICustomItem, DetectorState> micStates)
        {
            // Outside automatic mode the batch is dropped, not queued.
            if (!currentCamera.AutomaticMode) return;

            // When every listed thread has stopped the list is reset, so it grows only while
            // updates overlap. For example, with two threads still running, a third call gets the
            // second as its predecessor.
            if (!updateDetectorStateThreadQueue.Exists((th) => { return th.ThreadState != ThreadState.Stopped; }))
            {
                updateDetectorStateThreadQueue.Clear();
            }

            Thread curThread = new Thread(new ParameterizedThreadStart(UpdateDetectorsStatusThread));
            curThread.Name = "UpdateDetectorsStatusThread";

            Thread prevThread = updateDetectorStateThreadQueue.Count > 0 ? updateDetectorStateThreadQueue[updateDetectorStateThreadQueue.Count - 1] : null;
            List<object> args = new List<object>();
            args.Add(prevThread);
            args.Add(micStates);

            // Added before Start, so a call that follows at once still chains to this thread.
            updateDetectorStateThreadQueue.Add(curThread);
            curThread.Start(args);
        }

        /// <summary>
        /// Unpacks the predecessor thread and the state map, waits for the predecessor, then
        /// applies the states under the lock.
        /// </summary>
        private void UpdateDetectorsStatusThread(object arg)
        {
            try
            {
                List<object> args = (List<object>)arg;
                // A list of any other size is logged and ignored.
                if (args.Count != 2) { DebugLog.DoDbgLog(ModuleName, "UpdateDetectorsStatusThread", "args.Count != 2", EVT_LOG_TYPE.DL_ERROR); return; }

                Thread prevThread = (Thread)args[0];
                // Polls every 50 ms until the previous batch has finished; without this wait,
                // overlapping batches could apply in any order.
                while (prevThread != null && prevThread.ThreadState != ThreadState.Stopped)
                {
                    Thread.Sleep(50);
                }

                Dictionary<ICustomItem, DetectorState> micStates = (Dictionary<ICustomItem, DetectorState>)args[1];

                lock (locker)
                {
                    foreach (KeyValuePair<ICustomItem, DetectorState> state in micStates)
                    {
                        // Получим устройство по ID микрофона
                        List<IDevice> devices = FindDevicesByDetectorId(state.Key.Id);
                        // First report for this detector: one MicrophoneView is created for each
                        // device map the scene links to it, seeded with the reported state.
                        if (devices.Count == 0)
                        {
                            List<DeviceMap> list = activeScene.GetDevicesForDetector(state.Key.Id);
                            foreach (DeviceMap map in list)
                            {
                                AddDevice(new MicrophoneView(map, state.Key, state.Value));
                            }
                        }
                        else
                        {
                            foreach (IDevice dev in devices)
                            {
                                // Every report for a known detector resets the switch count of
                                // each device bound to it before the state is applied.
                                dev.ResetSwitchCount();
                                // Two reports are skipped: Activating for a device already at
                                // MapToCamera or later in the enum, and a repeated Deactivating.
                                // Because && binds tighter than ||, the test reads as two separate
                                // pairs.
                                if (dev.State >= DetectorState.MapToCamera && state.Value == DetectorState.Activating ||
                                    dev.State == DetectorState.Deactivating && state.Value == DetectorState.Deactivating) { continue; }
                                dev.UpdateState(state.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { DebugLog.DoDbgLog(ModuleName, "UpdateDeviceStatus", string.Format("Exception in UpdateDetectorsStatusThread:{0}", ex.Message), EVT_LOG_TYPE.DL_ERROR); }
        }

        /// <summary>
        /// Rebuilds monitoring from scratch: stops any loop, empties the device manager, adds one
        /// CommonView per eligible device map, then starts a new loop thread.
        /// </summary>
        public void MonitorStart()
        {
            if (!currentCamera.AutomaticMode) return;

            MonitorStop();
            // Cleared under the lock so a running update thread never sees a half-emptied manager.
            lock (locker) { ccm.Clear(); }

            ViewLogicParam logicParam = activeScene.ViewLogicParam;

            // Построим список доступных камер для текущей активной сцены.
            List<DeviceMap> map = activeScene.DeviceMapItems;
            if (map != null)
            {
                foreach (DeviceMap dev in map)
                {
                    // Maps without a virtual device cannot be shown and are logged and skipped.
                    if (dev.VirtualDevice == null)
                    {
                        DebugLog.DoDbgLog(ModuleName, "MonitorStart", string.Format("Can`t find virtual device for preset {0}", activeScene.Name), EVT_LOG_TYPE.DL_ERROR);
                        continue;
                    }

                    // Unused and external sources never take part in automatic
                    // switching. A large view that has detectors is skipped here, so it can enter
                    // the list only through its microphones.
                    if (dev.SourceType != VideoSourceType.NotUsed &&
                        dev.SourceType != VideoSourceType.ExternalView)
                    {
                        if (dev.SourceType == VideoSourceType.LargeView && dev.DeviceDetectors.Count > 0) continue;

                        AddDevice(new CommonView(dev));
                    }
                }
            }
            // Если не нашлось камер со статистикой - выйдем.
            else
            {
                DebugLog.DoDbgLog(ModuleName, "MonitorStart", string.Format("Can`t find common view camera for preset {0}", activeScene.Name), EVT_LOG_TYPE.DL_ERROR);
                // By this point the old loop has been stopped and the manager cleared, so the
                // scene is left with no monitor.
                return;
            }

            // The flag is reset before the thread starts so its first loop check passes.
            stopSwitchMonitorThread = false;
            switchMonitorThread = new Thread(new ThreadStart(SwitchMonitorThreadCycle));
            switchMonitorThread.Name = "SwitchMonitorThread";
            switchMonitorThread.Start();
        }

        /// <summary>
        /// Waits at most one second for the loop to end, and a thread that outlives the join can
        /// still run briefly.
        /// </summary>
        public void MonitorStop()
        {
            // Остановим предыдущий мониторинг.
            if (switchMonitorThread != null)
            {
                stopSwitchMonitorThread = true;
                switchMonitorThread.Join(1000);
                // With the field cleared, a late loop exits at its next identity check, even if a
                // new MonitorStart has already reset the stop flag.
                switchMonitorThread = null;
            }
        }

        /// <summary>
        /// Only acts when no camera is selected: it picks the first common view, or else the first
        /// device of any kind, counts a switch on it and records its virtual device id.
        /// </summary>
        private void SetDefaultActiveCamera()
        {
            if (!currentCamera.IsEmpty) return;

            List<IDevice> devList = ccm.FindCmnViews();
            if (devList.Count > 0)
            {
                IDevice dev = devList[0];
                dev.SwitchCount++;

                if (dev.DeviceMap != null && dev.DeviceMap.VirtualDevice != null)
                    currentCamera.ActiveCameraId = dev.DeviceMap.VirtualDevice.Id;

                return;
            }

            // Если не нашлось обычных видов, то вернем первую любую.
            if (ccm.devicesList.Count == 0) return;
            IDevice outputVidget = ccm.devicesList[0];
            outputVidget.SwitchCount++;
            if (outputVidget.DeviceMap != null && outputVidget.DeviceMap.VirtualDevice != null)
                currentCamera.ActiveCameraId = outputVidget.DeviceMap.VirtualDevice.Id;
        }

        /// <summary>
        /// Polls every 50 ms under the lock: it refreshes device states, honours the hold time,
        /// picks a target and switches to it. Any exception is logged and the loop carries on.
        /// </summary>
        private void SwitchMonitorThreadCycle()
        {
            DateTime updateViewTime = DateTime.Now;
            // Captured once, so new scene parameters take effect only after a restart.
            ViewLogicParam logicParam = activeScene.ViewLogicParam;
            // Ends on the stop flag, on being replaced by a newer thread, or on leaving automatic
            // mode.
            while (!stopSwitchMonitorThread && switchMonitorThread == Thread.CurrentThread && currentCamera.AutomaticMode)
            {
                Thread.Sleep(50);
                try
                {
                    lock (locker)
                    {
                        // Checked again under the lock because MonitorStop may have replaced this
                        // thread during the sleep.
                        if (switchMonitorThread != Thread.CurrentThread) { break; }
                        ccm.CheckState(logicParam);
                        double showTime = (DateTime.Now - updateViewTime).TotalMilliseconds;
                        // With IsChangeView set, a view is held for ChangeView milliseconds after
                        // the last switch; for example, with ChangeView at 3000 and 1200 ms
                        // elapsed, this pass is skipped. The first pass measures from the start of
                        // the loop.
                        if (logicParam.IsChangeView && showTime < logicParam.ChangeView) { continue; }

                        // Определим текущее активное устройство
                        DeviceMap currentVirtual = activeScene.GetVirtualDevice(currentCamera.ActiveCameraId);
                        // The device on screen is found through the scene's map for the active
                        // camera id.
                        IDevice curActiveDevice = ccm.FindByMap(currentVirtual);

                        // Выберем устройство, на которое нужно переключить представление.
                        IDevice viewDevice = GetViewDevice(curActiveDevice);

                        // When the view would move from one microphone view to a different one and
                        // IsSwitchWithCmnView is set, the least-switched common view is shown in
                        // between. It is held for MinHoldCmnView ms with the lock still held, so
                        // detector updates wait too.
                        if (logicParam.IsSwitchWithCmnView && (curActiveDevice is MicrophoneView) && (viewDevice is MicrophoneView) &&
                            curActiveDevice != null && viewDevice != null && curActiveDevice.Id != viewDevice.Id)
                        {
                            IDevice minSwitchCountCmnView = ccm.FindMinCmnView();
                            this.SwitchView(curActiveDevice, minSwitchCountCmnView);
                            minSwitchCountCmnView.SwitchCount++;
                            Thread.Sleep(logicParam.MinHoldCmnView);
                        }

                        // True only when the camera actually changed, so counters, titles and
                        // state change only on a real switch.
                        if (this.SwitchView(curActiveDevice, viewDevice))
                        {
                            bool isEnterTitration = false;

                            viewDevice.SwitchCount++;
                            if (!string.IsNullOrEmpty(logicParam.TitrationAction))
                            {
                                // The count is read after the increment. With TitrationSwitchCount
                                // 3, counts 3 to 5 give 3/3=1 and 5/3=1, both odd, so titles show;
                                // counts 6 to 8 give 2, so they do not. Titles therefore alternate
                                // in blocks of 3 switches, and a setting of 1 or less turns them
                                // on every time.
                                if (logicParam.TitrationSwitchCount > 1) { isEnterTitration = viewDevice.SwitchCount / logicParam.TitrationSwitchCount % 2 == 1; }
                                else { isEnterTitration = true; }

                                // Raised only for a positive count, so a setting of 0 never fires
                                // the event even though isEnterTitration was true.
                                if (logicParam.TitrationSwitchCount > 0)
                                {
                                    // Значит переключение титров назначено на переключение определенное число раз.
                                    if (isEnterTitration && OnEnterTitration != null)
                                    {
                                        // The title is looked up by the virtual device id of the
                                        // new view, and the item's ToString result is passed on as
                                        // the file name; an empty name raises nothing.
                                        DeviceMap map = FindDeviceMap(viewDevice);

                                        TitrationItem item = null;
                                        if (map != null && map.VirtualDevice != null)
                                        {
                                            item = GetTitrationItem(map.VirtualDevice.Id);
                                        }

                                        if (item != null)
                                        {
                                            string fileName = item.ToString();
                                            if (!string.IsNullOrEmpty(fileName))
                                            {
                                                OnEnterTitration(logicParam.TitrationAction, fileName);
                                            }
                                        }
                                    }


                                }
                            }

                            // Marks the chosen device as shown and restarts the hold timer used by
                            // the check above.
                            viewDevice.UpdateState(DetectorState.MapToCamera);
                            updateViewTime = DateTime.Now;
                        }
                    }
                }
                catch (Exception ex) { DebugLog.DoDbgLog(ModuleName, "SwitchMonitorThreadCycle", string.Format("Exception in SwitchMonitor: {0}", ex.Message), EVT_LOG_TYPE.DL_ERROR); }
            }
        }

        /// <summary>
        /// Returns the first title item whose DeviceId matches, or null when there is none or no
        /// scene is set.
        /// </summary>
        private TitrationItem GetTitrationItem(string camId)
        {
            if (activeScene == null) return null;
            return activeScene.TitrationItems.Find(x => x.DeviceId == camId);
        }

        /// <summary>
        /// A PlayerView is resolved through the first device the scene links to a detector with its
        /// id; any other device is looked up by its own id. A null device gives null.
        /// </summary>
        private DeviceMap FindDeviceMap(IDevice device)
        {
            if (activeScene == null || device == null) return null;

            if (device is PlayerView)
                return activeScene.GetFirstDeviceForDetector(device.Id);

            return activeScene.FindDevice(device.Id);
        }


        /// <summary>
        /// Returns false and raises nothing when there is no target, when the target has no map, or
        /// when it maps to the camera already active. Otherwise it records the new camera id and
        /// raises OnSwitchView; the old map is null when there was no old device.
        /// </summary>
        private bool SwitchView(IDevice oldActiveDev, IDevice freshActiveDevice)
        {
            if (freshActiveDevice == null) { return false; }

            DeviceMap oldMap = FindDeviceMap(oldActiveDev);
            DeviceMap freshMap = FindDeviceMap(freshActiveDevice);
            if (freshMap == null) { return false; }
            if (currentCamera.ActiveCameraId == freshMap.VirtualDevice.Id)
            {
                // Камера не изменилась, действия не требуются.
                return false;
            }

            currentCamera.ActiveCameraId = freshMap.VirtualDevice.Id;

            if (OnSwitchView != null)
            {
                OnSwitchView(oldMap, freshMap);
            }

            return true;
        }

        /// <summary>
        /// Picks the next device by state and by the manager's priority selection. A null result
        /// makes SwitchView do nothing, so the current camera stays.
        /// </summary>
        private IDevice GetViewDevice(IDevice activeDevice)
        {
            // Проверим активирование устройство, если оно выбранно.
            List<IDevice> currentActiveDevices = ccm.FindByState(DetectorState.MapToCamera);
            currentActiveDevices.AddRange(ccm.FindByState(DetectorState.Deactivating));

            if (currentActiveDevices.Count > 0)
            {
                // If any device now shown or deactivating is among the top-priority devices of all
                // candidate states, the method returns null and the current view stays.
                List<IDevice> secondList = new List<IDevice>(currentActiveDevices);
                secondList.AddRange(ccm.FindByState(DetectorState.NeedMapToCamera));
                secondList.AddRange(ccm.FindByState(DetectorState.ActiveSwitch));
                secondList = CameraControlManager.SelectPriorityDevices(secondList);
                // Если ни одно из устройств с текущим состоянием не имеет самый высокого приоритет - сбросим текущий выбор.
                if (IsDevicesPriorityHigher(currentActiveDevices, secondList)) { return null; }


                // Если есть устройства с текущим состоянием, то они имеют высокий приоритет.
                // Оставим их и выберем самый высокий приоритет.
                if (secondList.Count > 0) { currentActiveDevices.Clear(); }
            }

            // Отфильтруем микрофоны, попавшие в зону включения.
            currentActiveDevices.AddRange(ccm.FindByState(DetectorState.NeedMapToCamera));
            // Shown devices that were not cleared compete here with devices that want the camera.
            currentActiveDevices = CameraControlManager.SelectPriorityDevices(currentActiveDevices);

            // Если есть системы обнаружения, которые находятся в зоне включения.
            // Нельзя включать устройства, которые сейчас не в зоне включения.
            if (currentActiveDevices.Count > 0)
            {
                // Если нашелся микрофон с более высоким/равным приоритетом, чем у устройства в зоне включения.
                // Выбирем этот микрофон и чистим выборку.
                List<IDevice> additionDevices = new List<IDevice>(currentActiveDevices);
                additionDevices.AddRange(ccm.FindByState(DetectorState.ActiveSwitch));
                additionDevices = CameraControlManager.SelectPriorityDevices(additionDevices);

                // If no device from the set above remains in the top set once ActiveSwitch devices
                // are added, those devices outrank it and the set is dropped.
                if (!IsDevicesPriorityHigher(currentActiveDevices, additionDevices)) { currentActiveDevices.Clear(); }
            }

            if (currentActiveDevices.Count == 0)
            {
                currentActiveDevices.AddRange(ccm.FindByState(DetectorState.ActiveSwitch));
                currentActiveDevices = CameraControlManager.SelectPriorityDevices(currentActiveDevices);
            }

            // With no candidate at all, the least-switched common view is chosen.
            if (currentActiveDevices.Count == 0) { return ccm.FindMinCmnView(); }
            else if (currentActiveDevices.Count == 1) { return currentActiveDevices[0]; }

            // Если следующее устройство камера с плеера, то ей нельзя активироваться, пока обнаружение не отключиться.
            if (currentActiveDevices[0] is PlayerView) { return currentActiveDevices[0]; }

            // Поищем что-то, что хочет отключиться.
            IDevice currentDev = currentActiveDevices.Find((dev) => { return dev.State == DetectorState.Deactivating; });
            // A device that is deactivating wins over the others.
            if (currentDev != null) { return currentDev; }

            // Если текущее устройство в нашем списке, то не будем его отключать, отфильтруем из списка всех, кроме текущего.
            currentActiveDevices.RemoveAll((dev) => { return activeDevice != null && activeDevice.Id == dev.Id; });

            // Если нет камер с подключенного микрофона, переключим только на виртуалки.
            if (!currentActiveDevices.Exists((dev) => {
                // A device whose map is missing counts like a common view here. When every
                // remaining device has no map or a CommonView source, only CommonView objects are
                // left to choose from.
                DeviceMap map = FindDeviceMap(dev);
                if (map == null) { return false; }
                return map.SourceType != VideoSourceType.CommonView;
            }))
            {
                List<IDevice> onlyViewVidgets = currentActiveDevices.FindAll((item) =>
                {
                    if (!(item is CommonView)) { return false; }
                    return true;
                });

                return GetSwitchCountDevice(onlyViewVidgets, true);
            }
            else
            {
                // Если есть несколько камер, то вернем ту, у которой SwitchCount меньше при условии, что она не равна текущей.
                // Добавим условие, что если одна из них и так виртуалка, то ее в счетчик не берем.
                // Если же лариджвью, то все равно берем.
                if (currentActiveDevices.Count == 1) { return currentActiveDevices[0]; }
                // Devices whose source type matches the current device's are dropped, so the view
                // moves to another kind of source; if all are dropped, the result is null.
                List<IDevice> waistDevice = currentActiveDevices.FindAll((item) =>
                {
                    if (activeDevice != null && activeDevice.DeviceMap != null && item.DeviceMap != null &&
                        item.DeviceMap.SourceType == activeDevice.DeviceMap.SourceType) { return false; }
                    return true;
                });

                // Если же все таки осталось нечего. то будем считать, что увеличилось количество камер с одного микрофона.
                return GetSwitchCountDevice(waistDevice, true);
            }
        }

        /// <summary>
        /// Linear scan using strict comparison, so ties keep the earlier device; for counts [3, 1,
        /// 1] with minSwitchCount set, the first device with count 1 is chosen. An empty list gives
        /// null.
        /// </summary>
        public IDevice GetSwitchCountDevice(List<IDevice> devices, bool minSwitchCount)
        {
            IDevice outDev = null;
            foreach (IDevice dev in devices)
            {
                if (outDev == null) { outDev = dev; continue; }

                if (minSwitchCount) { outDev = outDev.SwitchCount > dev.SwitchCount ? dev : outDev; }
                else { outDev = outDev.SwitchCount < dev.SwitchCount ? dev : outDev; }
            }

            return outDev;
        }

        /// <summary>
        /// True when any device in checkDevices has the same Id as a device in allDevices; an empty
        /// checkDevices gives false.
        /// </summary>
        private bool IsDevicesPriorityHigher(List<IDevice> checkDevices, List<IDevice> allDevices)
        {
            return checkDevices.Exists((curDev) => { return allDevices.Exists(nextDev => curDev.Id == nextDev.Id); });
        }
    }
}
