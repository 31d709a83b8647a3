/*
 * Bridges the event bus and the Skylark clients. Activate connects to the event manager and
 * subscribes to "status" events from the titration module. OnEvent hands those events to
 * ApplyData, which turns each titration action into Skylark client calls: a delayed clip play on a
 * background thread, a movie clip play, or a record start or stop. The device helpers report the
 * device list and the active camera to the camera control module, and they keep one of two kinds
 * of bookkeeping. When GraphicsClipMap has entries, its keys are the devices and a local use flag
 * marks the active one. Otherwise each Layers entry is a port that is opened and probed as its own
 * client.
 */
using System;
using System.Collections.Generic;
using Solrovan.ManCamSystem.Objects.Driver;
using Solrovan.Sys;
using Solrovan.Events;
using System.Threading;
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.Driver
{
    //hyper layer between titration module and skylark client
    //is a complex wrapper of skylark xmlrpc api for working titration params events

    public class SkylarkDriverManager : IEventEndPoint
    {
        public SkylarkDriverManager()
        {
        }

        /// <summary>
        /// Host given to every SkylarkClient this class creates; the two kinds of bookkeeping pair
        /// it with different ports.
        /// </summary>
        string address = String.Empty;

        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        /// <summary>
        /// Port used only by the PlayMovieClip, StartRecord and StopRecord commands; calls tied to
        /// a layer take their port from that layer's entry instead.
        /// </summary>
        int port = 0;

        public int Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }

        
        /// <summary>
        /// Each entry is parsed with Convert.ToInt32 as a client port, so it must be a decimal
        /// integer string; consulted only when GraphicsClipMap is empty.
        /// </summary>
        List<string> layers = new List<string>();

        public List<string> Layers
        {
            get
            {
                return layers;
            }
            set
            {
                layers = value;
            }
        }

        Dictionary<string, SkylarkClient> skylarkLayers = new Dictionary<string, SkylarkClient>();

        /// <summary>
        /// When non-empty it takes precedence over Layers in every device method: keys are device
        /// ids, values carry the layer port and the use flag read by GetFirstRunningDevice.
        /// </summary>
        Dictionary<string, GraphicsClipMapState> graphicsClipMap = new Dictionary<string, GraphicsClipMapState>();

        public Dictionary<string, GraphicsClipMapState> GraphicsClipMap
        {
            get
            {
                return graphicsClipMap;
            }
            set
            {
                graphicsClipMap = value;
            }
        }

        /// <summary>
        /// Receiver address for the devices-list and status events this class fires; must be set
        /// before either is sent.
        /// </summary>
        EvtAddress cameraControlModuleAddr = null;

        public EvtAddress CameraControlModuleAddr
        {
            get
            {
                return cameraControlModuleAddr;
            }
            set
            {
                cameraControlModuleAddr = value;
            }
        }

        /// <summary>
        /// Must be set before Activate, which reads its Module and Host, and before events arrive,
        /// since OnEvent compares senders with its Address.
        /// </summary>
        EvtAddress titrationModuleAddr;

        public EvtAddress TitrationModuleAddr
        {
            get
            {
                return titrationModuleAddr;
            }
            set
            {
                titrationModuleAddr = value;
            }
        }

        /// <summary>
        /// Event type names on the bus; "status" is both the incoming titration data and the
        /// outgoing active-camera report, told apart by sender.
        /// </summary>
        const string GetDeviceEventName = "get_device_list";
        const string DevicesEventName = "devices_list";
        const string StatusEventName = "status";
        const string SetActiveCameraEventName = "set_status";
        const string GetActiveCameraEventName = "get_status";

        /// <summary>
        /// Set by Activate and cleared by Deactivate, so Deactivate without a prior Activate
        /// dereferences null.
        /// </summary>
        IEventServerConnection EventSubscription;
        
        /// <summary>
        /// Subscribes only to status events from the titration module, which are exactly what
        /// OnEvent acts on.
        /// </summary>
        public void Activate()
        {
            EventSubscription = EventManager.Connect(this, "SkylarkDriverThread");

            EventSubscription.Subscribe(StatusEventName, null, TitrationModuleAddr.Module, TitrationModuleAddr.Host);
        }

        public void Deactivate()
        {
            // Unsubscribes before disconnecting so no event is delivered over a closing
            // connection.
            EventSubscription.UnSubscribe();

            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        public string EventEndPointName
        {
            get { return "SkylarkManagerDriverPlugin"; }
        }

        /// <summary>
        /// Accepts every event; the filtering is done in OnEvent.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        /// <summary>
        /// Drops events this endpoint sent itself so its own status reports are not fed back into
        /// ApplyData; returns null in every case, so no reply event is produced.
        /// </summary>
        public IEvent OnEvent(IEvent evt)
        {
            if (evt.Sender == EventEndPointName)
                return null;

            //apply titration params
            if (evt.Sender == TitrationModuleAddr.Address && evt.Type == StatusEventName)
                ApplyData(evt);

            return null;
        }

        /// <summary>
        /// Emits one "device" node per device with a 1-based display name; keys "10" and "11" give
        /// ids 10 and 11 named Camera 1 and Camera 2, in the collection's enumeration order.
        /// </summary>
        void SendDevicesListEvent()
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = DevicesEventName;
            evt.Receiver = CameraControlModuleAddr.Address;

            int i = 1;
            if (graphicsClipMap.Count > 0)
            {
                foreach (var item in graphicsClipMap)
                {
                    IValueContainer container = evt.CreateNode("device", string.Empty);
                    container.SetValue("id", string.Format("{0}", item.Key));
                    container.SetValue("name", string.Format("Camera {0}", i++));
                }
            }
            else
            {
                foreach (var item in layers)
                {
                    IValueContainer container = evt.CreateNode("device", string.Empty);
                    container.SetValue("id", string.Format("{0}", item));
                    container.SetValue("name", string.Format("Camera {0}", i++));
                }
            }

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Deactivates every device except nonGrata: in map mode it only clears use flags locally,
        /// in layer mode it opens a client on each other port, stops its list and closes it.
        /// </summary>
        void ResetAllLayers(string nonGrata)
        {
            if (graphicsClipMap.Count > 0)
            {
                foreach (var item in graphicsClipMap)
                {
                    if (item.Key == nonGrata)
                        continue;

                    item.Value.use = false;
                }
            }
            else
            {
                foreach (string layer in layers)
                {
                    if (nonGrata == layer)
                        continue;

                    SkylarkClient skyClient = new SkylarkClient(address, Convert.ToInt32(layer));
                    skyClient.StopList();
                    skyClient.Close();
                }
            }
        }

        /// <summary>
        /// Takes the device id from the event's active_camera value.
        /// </summary>
        void SetActiveDevice(IEvent evt)
        {
            string deviceId = Convert.ToString(evt.GetValue("active_camera"));

            SetActiveDevice(deviceId);
        }

        /// <summary>
        /// The device is started before the others are reset, and its id is passed to
        /// ResetAllLayers so it is skipped.
        /// </summary>
        void SetActiveDevice(string deviceId)
        {
            //start skylark layer
            //stop others

            if (graphicsClipMap.Count > 0)
            {
                if (!graphicsClipMap.ContainsKey(deviceId))
                {
                    DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", string.Format("Can`t find layer with port number of {0}", deviceId), EVT_LOG_TYPE.DL_ERROR);
                    return;
                }

                // In map mode the device id is only a key; the port comes from the entry's layer
                // value.
                SkylarkClient skyClient = new SkylarkClient(address, Convert.ToInt32(graphicsClipMap[deviceId].layer));

                // A failed start is only logged; the clip call below still runs.
                if (!skyClient.Start())
                {
                    DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", string.Format("Can`t start layer with port number of {0}", deviceId), EVT_LOG_TYPE.DL_ERROR);
                }

                // The use flag follows PlaySetClip's result, so GetFirstRunningDevice reports this
                // device only if that call succeeded.
                graphicsClipMap[deviceId].use = skyClient.PlaySetClip(deviceId);

                skyClient.Close();

                ResetAllLayers(deviceId);

                return;
            }

            // In layer mode the device id is itself the port number.
            if (!layers.Contains(deviceId))
            {
                DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", string.Format("Can`t find layer with port number of {0}", deviceId), EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            SkylarkClient client = new SkylarkClient(address, Convert.ToInt32(deviceId));

            if (!client.Start())
            {
                DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", string.Format("Can`t start layer with port number of {0}", deviceId), EVT_LOG_TYPE.DL_ERROR);
            }

            client.Close();

            ResetAllLayers(deviceId);
        }

        /// <summary>
        /// Map mode returns the first key whose use flag is set. Layer mode probes each port with
        /// IsRunning and closes every client it opens. Returns an empty string when nothing
        /// qualifies.
        /// </summary>
        string GetFirstRunningDevice()
        {
            //if exist layer that work, return layer
            //if no exist layer that work, return empty string

            string runDeviceId = string.Empty;

            if (graphicsClipMap.Count > 0)
            {
                foreach (var item in graphicsClipMap)
                {
                    if (item.Value.use)
                    {
                        runDeviceId = item.Key;
                        break;
                    }
                }
            }
            else
            {
                foreach (var item in layers)
                {
                    SkylarkClient client = new SkylarkClient(address, Convert.ToInt32(item));

                    if (client.IsRunning())
                    {
                        client.Close();

                        runDeviceId = item;
                        break;
                    }

                    client.Close();
                }
            }

            return runDeviceId;
        }

        /// <summary>
        /// Sends the first running device as active_camera, or an empty string when none is
        /// running.
        /// </summary>
        void SendActiveDeviceEvent()
        {
            string deviceId = GetFirstRunningDevice();

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = StatusEventName;
            evt.Receiver = CameraControlModuleAddr.Address;

            evt.SetValue("active_camera", deviceId);

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// For each simple action it copies the params, splits off the user params and dispatches
        /// on Cmd. Commands not listed in the switch are ignored.
        /// </summary>
        void ApplyData(IEvent evt)
        {
            TitrationAction action = TitrationAction.PopFromEvent(evt);

            foreach (SimpleTitrationAction stAction in action.SimpleActions)
            {
                Dictionary<string, string> unFilteredParams = new Dictionary<string, string>();
                foreach (var stParam in stAction.Params)
                {
                    unFilteredParams.Add(stParam.Key, stParam.Value);
                }

                Dictionary<string, string> userParams = new Dictionary<string, string>();

                // User params are those not in the titration parameter list. For example, if the
                // list holds ClipName and DelayDuration, a "Title" param becomes a user param and
                // later an AppendText call.
                List<string> titrationParams = TitrationParams.GetAvailableParams();
                foreach (var item in unFilteredParams)
                {
                    if (!titrationParams.Contains(item.Key))
                        userParams.Add(item.Key, item.Value);
                }

                switch (stAction.Cmd)
                {
                    case "StartElementWithDelayedStop":
                        {
                            // A missing required value logs and continues with the next simple
                            // action; inside the switch, continue applies to the enclosing
                            // foreach.
                            if (!unFilteredParams.ContainsKey("DelayDuration"))
                            {
                                DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", string.Format("Can`t find {0} value ", "DelayDuration"), 
                                    EVT_LOG_TYPE.DL_ERROR);
                                continue;
                            }

                            if (!unFilteredParams.ContainsKey("ClipName"))
                            {
                                DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", string.Format("Can`t find {0} value ", "ClipName"),
                                    EVT_LOG_TYPE.DL_ERROR);
                                continue;
                            }

                            // Packed by position as device id, clip, delay, user params;
                            // DoStartElementWithDelayedStop checks for four items and reads them
                            // in this order.
                            List<object> args = new List<object>();
                            args.Add(stAction.DeviceId);
                            args.Add(unFilteredParams["ClipName"]);
                            args.Add(Convert.ToInt32(unFilteredParams["DelayDuration"]));
                            args.Add(userParams);

                            // A separate thread keeps the Thread.Sleep delay from blocking event
                            // handling.
                            Thread thrD = new Thread(new ParameterizedThreadStart(DoStartElementWithDelayedStop));
                            thrD.Name = "DoStartElementWithDelayedStopThread";

                            thrD.Start(args);
                        }
                        break;
                    case "PlayMovieClip":
                        {
                            // Uses the configured Port rather than a layer port; a missing "Video"
                            // param makes the dictionary indexer throw.
                            SkylarkClient client = new SkylarkClient(address, port);

                            client.PlayClip(stAction.DeviceId, unFilteredParams["Video"]);

                            client.Close();
                        }
                        break;
                    case "StartRecord":
                        {
                            SkylarkClient client = new SkylarkClient(address, port);

                            // Recording starts only if AppendItem succeeds.
                            if (client.AppendItem(stAction.DeviceId))
                            {
                                client.StartRecord(stAction.DeviceId);
                            }

                            client.Close();    
                        }
                        break;
                    case "StopRecord":
                        {
                            SkylarkClient client = new SkylarkClient(address, port);

                            client.StopRecord(stAction.DeviceId);

                            client.Close();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Thread body: checks the argument list and opens a client on the device id's port. It
        /// plays the clip, appends each user param as text and waits the delay. It then calls
        /// PlaySetClip with an empty name and closes the client. Exceptions are logged here, since
        /// an unhandled exception on a thread would end the process.
        /// </summary>
        void DoStartElementWithDelayedStop(object arg)
        {
            try
            {
                if (arg == null)
                {
                    DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", "DoStartElementWithDelayedStop args is empty", EVT_LOG_TYPE.DL_ERROR);
                    return;
                }

                List<object> args = (List<object>)arg;

                if (args.Count != 4)
                {
                    DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", "DoStartElementWithDelayedStop args list count fail", EVT_LOG_TYPE.DL_ERROR);
                    return;
                }

                string deviceId = Convert.ToString(args[0]);
                // The device id doubles as the port, so it must be non-empty and numeric.
                if (String.IsNullOrEmpty(deviceId))
                {
                    DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", "DoStartElementWithDelayedStop device ID is null or empty", EVT_LOG_TYPE.DL_ERROR);
                    return;
                }

                string clip = Convert.ToString(args[1]);
                int delay = Convert.ToInt32(args[2]);
                var userParams = (Dictionary<string, string>)args[3];

                SkylarkClient client = new SkylarkClient(this.Address, Convert.ToInt32(deviceId));

                client.PlaySetClip(clip);

                foreach (var item in userParams)
                {
                    if (!client.AppendText(item.Key, item.Value))
                    {
                        DebugLog.DoDbgLog("SkylarkClient", "SkylarkDriverManager", string.Format("Can`t AppendText to feed {0} with port {1} ", item.Key, deviceId),
                            EVT_LOG_TYPE.DL_ERROR);
                    }
                }

                // Thread.Sleep takes milliseconds, so a DelayDuration of "5000" holds the clip for
                // 5 seconds.
                Thread.Sleep(delay);

                client.PlaySetClip(string.Empty);

                client.Close();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName,
                    string.Format("Exception in DoStartElementWithDelayedStop:{0}", ex.Message),
                    EVT_LOG_TYPE.DL_ERROR);
            }
        }
    }
}
