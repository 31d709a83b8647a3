/*
 * Tracks whether audio signal is present on configured recorder devices and reports it over the
 * event bus. Activate reads the detector list and module addresses from a shared plugin settings
 * node. It then subscribes to status requests and DU_GPI events and starts a worker thread. That
 * thread attaches each non-test detector to its matching recorder and idles until it is told to
 * stop. A status event with one "channel" node per detector goes to the camera manager module in
 * three cases: when a detector reports a change, when the camera manager sends get_status, or when
 * Detecting is called. DU_GPI events update each detector's GpiState.
 */
using Solrovan;
using Solrovan.SolrovanMedia;
using Solrovan.Events;
using Solrovan.ManCamSystem.Objects;
using Solrovan.Plugins;
using Solrovan.Sys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Solrovan.ManCamSystem.Detector
{
    public class SignalDetector : IEventEndPoint
    {
        /// <summary>
        /// Event type of the outgoing message that carries every detector's channel state.
        /// </summary>
        private static readonly string SignalDetectorStatusEventName = "status";
        /// <summary>
        /// Request type that makes OnEvent reply with the current state, but only when it comes
        /// from the camera manager's address.
        /// </summary>
        private static readonly string GetSignalDetectorEventName = "get_status";

        // Связь с другими системами.
        private static readonly string EventCmdDuGpi = "DU_GPI";

        /// <summary>
        /// Set by Activate. LoadSettings and SaveSettings dereference it, so they must not run
        /// before Activate.
        /// </summary>
        private IValueContainer settingsContainer = null;
        /// <summary>
        /// Null before Activate and after Deactivate. ReSubscribeEvents dereferences it, so it
        /// needs an active connection.
        /// </summary>
        private IEventServerConnection EventSubscription = null;

        /// <summary>
        /// Raised with the values forwarded from each detector that SignalChecker attached.
        /// </summary>
        public event UpdateIndicatorLevel OnUpdateIndicatorLevel;

        /// <summary>
        /// Caps the number of detectors both when loading and when adding. It defaults to 0, so
        /// unless it is set first, LoadSettings loads no detectors and AddSignalDevice refuses
        /// every device.
        /// </summary>
        public int DeviceDetectorCountLimit { get; set; }
        /// <summary>
        /// Shared by the settings methods, the worker thread and the event handler. Its order is
        /// the order in which channels are saved and reported.
        /// </summary>
        private List<DeviceDetector> DeviceDetectors = new List<DeviceDetector>();
        private ModuleAddressManager addressManager = new ModuleAddressManager();

        /// <summary>
        /// Polled by the worker thread every 250 ms; setting it to true ends the idle loop.
        /// </summary>
        private bool StopSignalCheckerThread = false;
        private System.Threading.Thread SignalCheckerThread = null;
        private string settingsRootNodeName = "SignalDetectorSettings";

        public SignalDetector()
        {
        }

        /// <summary>
        /// Replacing the manager changes the addresses used by later GetModuleAddress and
        /// ReSubscribeEvents calls.
        /// </summary>
        public ModuleAddressManager ModuleAddressManager
        {
            get { return addressManager; }
            set { addressManager = value; }
        }

        /// <summary>
        /// The order matters. The settings container must exist before LoadSettings reads it,
        /// subscriptions need the addresses that LoadSettings loads, and the checker starts last,
        /// once the detector list is filled.
        /// </summary>
        public void Activate(IPluginSitePersist environment)
        {
            settingsContainer = environment.GetSettingsNode(SettingsScope.PluginShared);
            EventSubscription = EventManager.Connect(this, "SignalDeviceDetectorThread");
            LoadSettings();
            ReSubscribeEvents();
            StartSignalChecker();
        }

        public void ReSubscribeEvents()
        {
            // Clears earlier subscriptions first, so calling this again after the addresses change
            // does not leave stale ones.
            EventSubscription.UnSubscribe();

            // Only SolrovanEvt addresses are used. Each one is parsed into module and host parts,
            // and get_status is subscribed from that module on that host.
            foreach (IModuleAddress Mod in addressManager.ModuleList.FindAll(delegate(IModuleAddress x) 
            { return x.AddressType == ModuleAddressType.SolrovanEvt; }))
            {
                EvtAddress addr = new EvtAddress(Mod.Address);
                EventSubscription.Subscribe(GetSignalDetectorEventName, null, addr.Module, addr.Host);
            }

            // DU_GPI is subscribed without a module filter, so GPI changes from any source reach
            // OnEvent.
            EventSubscription.Subscribe(EventCmdDuGpi, null, null);
        }

        public void Deactivate()
        {
            // Stops the worker first so detectors are detached before settings are saved and the
            // event connection is closed.
            StopSignalChecker();

            SaveSettings();
            EventSubscription.UnSubscribe();
            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        /// <summary>
        /// Rebuilds the detector list from keys of the form "SignalDevice_i\Field". For example, a
        /// stored count of 5 with a limit of 3 loads SignalDevice_0 to SignalDevice_2.
        /// </summary>
        public void LoadSettings()
        {
            this.DeviceDetectors.Clear();
            IValueContainer sigNode = this.settingsContainer.FindNode(settingsRootNodeName);
            if (sigNode != null)
            {
                // Convert.ToInt32(null) returns 0, so a missing count loads no detectors.
                int cnt = Math.Min(DeviceDetectorCountLimit, Convert.ToInt32(sigNode.GetValue("SignalDevicesCount"))); 
                for (int i = 0; i < cnt; i++)
                {
                    string prefix = string.Format("SignalDevice_{0}", i);
                    DeviceDetector detector = new DeviceDetector();
                    detector.Id = Convert.ToString(sigNode.GetValue(string.Format("{0}\\UniqId", prefix)));
                    detector.DetectorId = Convert.ToString(sigNode.GetValue(string.Format("{0}\\Id", prefix)));
                    detector.Name = Convert.ToString(sigNode.GetValue(string.Format("{0}\\Name", prefix)));
                    detector.ResDeviceId = Convert.ToString(sigNode.GetValue(string.Format("{0}\\RecDevId", prefix)));
                    detector.TopLevelValue = Convert.ToInt32(sigNode.GetValue(string.Format("{0}\\TopLevelValue", prefix)));
                    detector.BottomLevelValue = Convert.ToInt32(sigNode.GetValue(string.Format("{0}\\BottomLevelValue", prefix)));
                    detector.BottomLevelResponsePeriod = Convert.ToDouble(sigNode.GetValue(string.Format("{0}\\BottomLevelResponsePeriod", prefix)));

                    object Val = sigNode.GetValue(string.Format("{0}\\LowFreq", prefix));
                    // These three keys are assigned only when present; when a key is absent the
                    // detector keeps its own default.
                    if ( Val != null )
                        detector.LowFreq = Convert.ToInt32(Val);
                    
                    Val = sigNode.GetValue(string.Format("{0}\\HighFreq", prefix));
                    if (Val != null)
                        detector.HighFreq = Convert.ToInt32(Val);
                    
                    Val = sigNode.GetValue(string.Format("{0}\\MiddleAmpWeight", prefix));
                    if (Val != null)
                        detector.MiddleAmpWeight = Convert.ToInt32(Val);

                    // Flags are stored as integers: any nonzero value reads as true, and a missing
                    // one reads as false.
                    detector.UsingLeftChannel = Convert.ToBoolean(Convert.ToInt32(sigNode.GetValue(string.Format("{0}\\UsingLeftChannel", prefix))));
                    detector.UsingRightChannel = Convert.ToBoolean(Convert.ToInt32(sigNode.GetValue(string.Format("{0}\\UsingRightChannel", prefix))));
                    detector.GpiName = Convert.ToString(sigNode.GetValue(string.Format("{0}\\GpiName", prefix)));
                    string bitStr = Convert.ToString(sigNode.GetValue(string.Format("{0}\\GpiBit", prefix)));
                    // An empty or missing bit becomes null, which means no GPI bit; this matches
                    // SaveSettings writing "" for null.
                    detector.GpiBit = string.IsNullOrEmpty(bitStr) ? null : (int?)Convert.ToInt32(bitStr);
                    detector.UseGpi = Convert.ToBoolean(Convert.ToInt32(sigNode.GetValue(string.Format("{0}\\UseGpi", prefix))));
                    detector.TestMode = Convert.ToBoolean(Convert.ToInt32(sigNode.GetValue(string.Format("{0}\\TestMode", prefix))));
                    this.DeviceDetectors.Add(detector);
                }
                // The address list is loaded only when the settings node exists.
                this.addressManager.Load(sigNode);
            }

            // The camera manager entry is registered even when no settings exist, because status
            // events are addressed to it.
            this.addressManager.AddModule(StaticModuleName.CameraManagerControl, ModuleAddressType.SolrovanEvt);
        }

        /// <summary>
        /// Writes the same key layout that LoadSettings reads and creates the root node on first
        /// save. Numbers are stored as text, flags as 0 or 1. Entries past the new count are left
        /// in place, and LoadSettings ignores them because it reads only SignalDevicesCount
        /// entries.
        /// </summary>
        public void SaveSettings()
        {
            IValueContainer sigNode = this.settingsContainer.FindNode(settingsRootNodeName);
            if (sigNode == null)
            {
                sigNode = this.settingsContainer.CreateNode(settingsRootNodeName, settingsRootNodeName);
            }
            sigNode.SetValue("SignalDevicesCount", this.DeviceDetectors.Count);
            for (int i = 0; i < this.DeviceDetectors.Count; i++)
            {
                DeviceDetector detector = this.DeviceDetectors[i];
                string prefix = string.Format("SignalDevice_{0}", i);
                sigNode.SetValue(string.Format("{0}\\UniqId", prefix), detector.Id.ToString());
                sigNode.SetValue(string.Format("{0}\\Id", prefix), detector.DetectorId);
                sigNode.SetValue(string.Format("{0}\\Name", prefix), detector.Name);
                sigNode.SetValue(string.Format("{0}\\RecDevId", prefix), detector.ResDeviceId);
                sigNode.SetValue(string.Format("{0}\\TopLevelValue", prefix), detector.TopLevelValue.ToString());
                sigNode.SetValue(string.Format("{0}\\BottomLevelValue", prefix), detector.BottomLevelValue.ToString());
                sigNode.SetValue(string.Format("{0}\\BottomLevelResponsePeriod", prefix), detector.BottomLevelResponsePeriod.ToString());
                sigNode.SetValue(string.Format("{0}\\LowFreq", prefix), detector.LowFreq.ToString());
                sigNode.SetValue(string.Format("{0}\\HighFreq", prefix), detector.HighFreq.ToString());
                sigNode.SetValue(string.Format("{0}\\MiddleAmpWeight", prefix), detector.MiddleAmpWeight.ToString());
                sigNode.SetValue(string.Format("{0}\\UsingLeftChannel", prefix), Convert.ToInt32(detector.UsingLeftChannel));
                sigNode.SetValue(string.Format("{0}\\UsingRightChannel", prefix), Convert.ToInt32(detector.UsingRightChannel));
                sigNode.SetValue(string.Format("{0}\\GpiName", prefix), detector.GpiName);
                // A null bit is written as an empty string so LoadSettings turns it back into
                // null.
                sigNode.SetValue(string.Format("{0}\\GpiBit", prefix), (detector.GpiBit.HasValue ? detector.GpiBit.ToString() : ""));
                sigNode.SetValue(string.Format("{0}\\UseGpi", prefix), Convert.ToInt32(detector.UseGpi));
                sigNode.SetValue(string.Format("{0}\\TestMode", prefix), Convert.ToInt32(detector.TestMode));
            }
            this.addressManager.Save(sigNode);
        }

        /// <summary>
        /// Devices past the limit are dropped without notice. A device added while the checker runs
        /// is not attached until the checker restarts, because SignalChecker attaches detectors
        /// only once, at thread start.
        /// </summary>
        public void AddSignalDevice(DeviceDetector device)
        {
            if (this.DeviceDetectors.Count >= DeviceDetectorCountLimit)
                return;

            this.DeviceDetectors.Add(device);
        }

        public void RemoveSignalDevice(DeviceDetector device)
        {
            // Detaches only when the device was in the list, the checker is running and the device
            // is not in test mode, which mirrors the detectors that SignalChecker attaches.
            // Removing a handler that was never added does nothing.
            if (this.DeviceDetectors.Remove(device) && SignalCheckerThread != null && !device.TestMode)
            {
                device.StopCheck();
                // A new delegate over the same target and method compares equal to the one that
                // was added, so -= removes it.
                device.OnChangeDeviceDetectorStatus -= new ChangeDeviceDetectorStatus(this.OnChangeDeviceDetectorStatus);
                device.OnUpdateIndicatorLevel -= new UpdateIndicatorLevel(OnDevDetectUpdateIndicatorLevel);
            }
        }

        public List<DeviceDetector> SignalDevicesList
        {
            get { return DeviceDetectors; }
        }

        public void Detecting()
        {
            // Sends the current state of every detector on demand.
            PostSignalDetectorState();
        }

        /// <summary>
        /// Посылает инфу о статусе детектора.
        /// </summary>
        private void PostSignalDetectorState()
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = SignalDetectorStatusEventName;
            // Becomes an empty string when the camera manager address is unknown; GetModuleAddress
            // logs that case.
            evt.Receiver = GetModuleAddress(StaticModuleName.CameraManagerControl);

            if (DeviceDetectors != null)
            {
                foreach (DeviceDetector detector in DeviceDetectors)
                {
                    IValueContainer node = evt.CreateNode("channel", "");
                    node.SetValue("id", detector.DetectorId);
                    // Convert.ToInt32 turns the bool into 1 or 0. With UseGpi set, both the GPI
                    // state and the signal are needed: signal present with GPI off reports 0.
                    // Without UseGpi, the signal alone decides.
                    node.SetValue("status", Convert.ToInt32(
                        detector.UseGpi ? (detector.GpiState && detector.SignalExists) : detector.SignalExists));
                }
            }

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Получить адрес модуля.
        /// </summary>
        private string GetModuleAddress(string moduleName)
        {
            // Returns the module's address, or an empty string after logging an error when the
            // module is missing or has no address.
            IModuleAddress mod = addressManager.GetModuleByName(moduleName);
            if (mod == null)
            {
                DebugLog.DoDbgLog(StaticModuleName.CommonModuleName, EventEndPointName, string.Format("Can`t find Address for module {0}", moduleName), EVT_LOG_TYPE.DL_ERROR);
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(mod.Address))
                return mod.Address;
            else
            {
                DebugLog.DoDbgLog(StaticModuleName.CommonModuleName, EventEndPointName, string.Format("Module Address is NULL for module {0}", moduleName), EVT_LOG_TYPE.DL_ERROR);
                return string.Empty;
            }

        }

        #region IEventEndPoint Members

        /// <summary>
        /// Used as the Sender of outgoing events, which lets OnEvent drop this component's own
        /// events.
        /// </summary>
        public string EventEndPointName
        {
            get { return StaticModuleName.SignalDetectorManagerControl; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            // Accepts every event; all filtering happens in OnEvent.
            return true;
        }

        /// <summary>
        /// Returns null for every event, so no reply event is sent back through the return value.
        /// </summary>
        public IEvent OnEvent(IEvent evt)
        {
            if (evt.Sender == EventEndPointName)
                return null;

            // Looked up on every event, so address changes take effect at once.
            string CameraEvtReceiver = GetModuleAddress(StaticModuleName.CameraManagerControl); 

            // A get_status request from any other sender gets no reply.
            if (evt.Sender == CameraEvtReceiver && evt.Type == GetSignalDetectorEventName)
            {
                PostSignalDetectorState();
            }
            if (evt.Type == EventCmdDuGpi)
            {
                string duName = ((IValueContainer)evt).GetValue("DU_COM_NAME").ToString();
                long newVal = Convert.ToInt64(((IValueContainer)evt).GetValue("NEW_VAL"));
                long oldVal = Convert.ToInt64(((IValueContainer)evt).GetValue("OLD_VAL"));

                if (this.DeviceDetectors != null)
                {
                    // Reads the detector's bit from the new value. For example, NEW_VAL 6 with
                    // GpiBit 1 gives (6>>1)&1 = 1, so the state is on. A detector with a matching
                    // name and no bit set is skipped.
                    this.DeviceDetectors.ForEach(dev => {
                        if (dev.GpiName == duName && dev.GpiBit.HasValue)
                            dev.GpiState = ((newVal >> dev.GpiBit.Value) & 0x1) == 0x1;
                    });
                }
            }
            return null;
        }
        #endregion

        #region Методы для регулярной проверки наличия сигнала.
        /// <summary>
        /// The stop flag is reset before the new thread starts, so the checker can start again
        /// after StopSignalChecker.
        /// </summary>
        public void StartSignalChecker()
        {
            StopSignalCheckerThread = false;
            SignalCheckerThread = new System.Threading.Thread(SignalChecker);
            SignalCheckerThread.Name = "SignalCheckerThread";
            SignalCheckerThread.Start();
        }

        public void StopSignalChecker()
        {
            StopSignalCheckerThread = true;
            if (SignalCheckerThread != null)
                SignalCheckerThread.Join(500);
            SignalCheckerThread = null;
        }

        /// <summary>
        /// Runs on the worker thread. Without a device manager it logs an error and exits without
        /// attaching anything. It reads the device list once and attaches each non-test detector
        /// whose ResDeviceId matches a recorder's Id. It then idles until the stop flag is set and
        /// finally detaches every non-test detector.
        /// </summary>
        private void SignalChecker()
        {
            IDmManager DmManager = SolrovanEnvironment.DmManagerImpl;
            if (DmManager == null)
            {
                DebugLog.DoDbgLog(StaticModuleName.CommonModuleName, "SignalChecker", "IDmManager does not exist", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            List<IDmDeviceInfo> InputDevs = DmManager.GetMediaDevicesInfo();

            foreach (DeviceDetector devDetect in DeviceDetectors)
            {
                if (devDetect.TestMode)
                    continue;

                // Only devices with IsRecorder set match; a detector with no matching recorder is
                // left unattached.
                IDmDeviceInfo deviceInfo = InputDevs.Find(delegate(IDmDeviceInfo info) { return info.Id == devDetect.ResDeviceId && info.IsRecorder; });
                if (deviceInfo != null)
                {
                    devDetect.OnChangeDeviceDetectorStatus += new ChangeDeviceDetectorStatus(this.OnChangeDeviceDetectorStatus);
                    devDetect.OnUpdateIndicatorLevel += OnDevDetectUpdateIndicatorLevel;
                    devDetect.StartCheck(DmManager, deviceInfo);
                }
            }

            while (!StopSignalCheckerThread)
            {
                // The thread does no checking itself; the attached detectors report through their
                // events while it sleeps.
                Thread.Sleep(250);
            }

            // Also visits detectors that never matched a recorder; removing their unadded handlers
            // does nothing.
            foreach (DeviceDetector devDetect in DeviceDetectors)
            {
                if (devDetect.TestMode)
                    continue;

                devDetect.StopCheck();
                devDetect.OnChangeDeviceDetectorStatus -= new ChangeDeviceDetectorStatus(this.OnChangeDeviceDetectorStatus);
                devDetect.OnUpdateIndicatorLevel -= new UpdateIndicatorLevel(OnDevDetectUpdateIndicatorLevel);
            }
        }

        void OnDevDetectUpdateIndicatorLevel(DeviceDetector detector, int value)
        {
            // The null check covers the case where nothing has subscribed to
            // OnUpdateIndicatorLevel.
            if (OnUpdateIndicatorLevel != null)
            {
                OnUpdateIndicatorLevel(detector, value);
            }
        }

        private void OnChangeDeviceDetectorStatus(DeviceDetector detector)
        {
            // Any change in any one detector resends the state of every detector.
            PostSignalDetectorState();
        }
        #endregion
    }
}
