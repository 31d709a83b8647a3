/*
 * Emulates a camera device driver on the event bus. It answers the camera control module's
 * requests for the device list and the active camera, accepts set-active requests, and forwards
 * titration status events. Requests arrive through OnEvent and are filtered by sender and event
 * type. Each one is either answered by firing a new event back to the camera control module or
 * handed to whoever subscribed to the three C# events. The active camera is not stored here:
 * OnGetActiveDevice supplies it and OnChangeActiveDevice receives changes.
 */
using System;
using System.Collections.Generic;

using Solrovan.Events;
using Solrovan.ManCamSystem.Objects;
using Solrovan.Plugins;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Detector
{
    public class DeviceEmulator : IEventEndPoint
	{
		#region Constants
		const string GetDeviceEventName = "get_device_list";
		const string DevicesEventName = "devices_list";
		const string StatusEventName = "status";

		const string SetActiveCameraEventName = "set_status";
		const string GetActiveCameraEventName = "get_status";
        #endregion

        #region
        IValueContainer settingsContainer;
		#endregion

		IEventServerConnection EventSubscription;
		
		#region Device descriptions
		/// <summary>
		/// List read when building a devices_list reply; the owner may replace it, and a null list
		/// yields a reply with no device nodes.
		/// </summary>
		public List<PhysDevice> Devices = new List<PhysDevice>();
		#endregion
		
		#region Activate / Deactivate
		/// <summary>
		/// Both module addresses must already hold values, because their Module and Host are read
		/// for the four subscriptions below.
		/// </summary>
		public void Activate(IPluginSitePersist environment)
		{
			settingsContainer = environment.GetSettingsNode( SettingsScope.PluginShared );

			EventSubscription = EventManager.Connect(this, "DeviceEmulatorThread");

			EventSubscription.Subscribe(GetDeviceEventName, null, CameraControlModuleAddr.Module, CameraControlModuleAddr.Host);
			EventSubscription.Subscribe(SetActiveCameraEventName, null, CameraControlModuleAddr.Module, CameraControlModuleAddr.Host);
			EventSubscription.Subscribe(GetActiveCameraEventName, null, CameraControlModuleAddr.Module, CameraControlModuleAddr.Host);
			
			EventSubscription.Subscribe(StatusEventName, null, TitrationModuleAddr.Module, TitrationModuleAddr.Host);
		}
		public void Deactivate()
		{
			// Unsubscribes before disconnecting; EventSubscription is dereferenced, so this
			// expects Activate to have run.
			EventSubscription.UnSubscribe();
			EventSubscription.Disconnect();
			EventSubscription = null;
		}

		#endregion

        public event ChangeActiveDevice OnChangeActiveDevice;
        public event GetActiveDevice OnGetActiveDevice;
        public event UpdateTitrationData OnUpdateTitrationData;
		
        private EvtAddress titrationModuleAddr;
        public EvtAddress TitrationModuleAddr
        {
            get { return titrationModuleAddr; }
            set { titrationModuleAddr = value; }
        }
        
		private EvtAddress cameraControlModuleAddr;
		public EvtAddress CameraControlModuleAddr
		{
			get { return cameraControlModuleAddr; }
            set { cameraControlModuleAddr = value; }
		}

		#region IEventEndPoint
		public string EventEndPointName { get { return "DeviceEmulatorPlugin"; } }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }
        public IEvent OnEvent( IEvent evt )
		{
			// Drops events this endpoint fired itself, such as its own status replies.
			if (evt.Sender == EventEndPointName)
				return null;

			if (evt.Sender == CameraControlModuleAddr.Address)
			{
				if (evt.Type == GetDeviceEventName)
				{
					SendDevicesListEvent();
				}
				else if (evt.Type == GetActiveCameraEventName)
				{
					SendActiveDeviceEvent();
				}
				else if (evt.Type == SetActiveCameraEventName)
				{
					SetActiveDevice(evt);
				}
			}

			// Not an else branch: every event is checked against both addresses, so if the two
			// addresses are equal both blocks can run for a status event.
			if (evt.Sender == TitrationModuleAddr.Address)
			{
				if (evt.Type == StatusEventName)
				{
					SendCommandToDriver(evt);
				}
			}

			return null;
		}

        private void SendDevicesListEvent()
        {
            List<PhysDevice> devices = Devices;
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = DevicesEventName;
            evt.Receiver = CameraControlModuleAddr.Address;

			if (devices != null)
            {
				foreach (var device in devices)
				{
					// One "device" node per device, each carrying id and name; two devices give
					// two nodes.
					IValueContainer parseData = evt.CreateNode("device", "");
					parseData.SetValue("id", device.Id);
					parseData.SetValue("name", device.Name);
                }
            }
            EventManager.FireEvent(evt);
        }
		private void SendActiveDeviceEvent()
		{
			// With no handler there is no active id to report, so no reply is sent at all.
			if (OnGetActiveDevice == null)
				return;

            string deviceId = OnGetActiveDevice();
			
			IEvent evt = EventManager.CreateFentetorEvent();
			evt.Sender = EventEndPointName;
			evt.Type = StatusEventName;
			evt.Receiver = CameraControlModuleAddr.Address;

			evt.SetValue("active_camera", deviceId);
			EventManager.FireEvent(evt);
        }
        private void SetActiveDevice(IEvent evt)
        {
            //  Id of device
            string deviceId = Convert.ToString( evt.GetValue("active_camera") );
            
            // The handler runs before the reply, so the status sent by SendActiveDeviceEvent
            // reports the new id once the handler has stored it.
            if (OnChangeActiveDevice != null)
				OnChangeActiveDevice(deviceId);

            SendActiveDeviceEvent();
        }
		#endregion
		
		private void SendCommandToDriver(IEvent evt)
		{
			// With no subscriber the action built from the event is discarded.
			TitrationAction action = TitrationAction.PopFromEvent(evt);

			if (OnUpdateTitrationData != null)
				OnUpdateTitrationData(action);
		}
	}
}
