/*
 * Bridges the camera control module's event requests to a BlackMagic ATEM driver. Activate
 * subscribes to list, get-status and set-status requests and starts a background thread that keeps
 * trying to connect to Address. The device list is read only after a successful connection.
 * Requests flow through OnEvent to the driver, and each program change the driver reports goes
 * back as a status event, which is also how get_status is answered. When the driver reports a lost
 * connection, a fresh connect thread is started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Solrovan.Events;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.Driver
{
	public class BMDriverManager : IEventEndPoint
	{
		//	Constants
		#region
		const string GetDeviceEventName = "get_device_list";
		const string DevicesEventName = "devices_list";
		const string StatusEventName = "status";

		const string SetActiveCameraEventName = "set_status";
		const string GetActiveCameraEventName = "get_status";
		#endregion

		IEventServerConnection EventSubscription;
		BlackMagicATEM DeviceDriver;
		private string address = string.Empty;
		private EvtAddress cameraControlModuleAddr;

		public BMDriverManager()
		{
			DeviceDriver = new BlackMagicATEM();
			// Driver callbacks are wired once here and stay in place across reconnects.
			DeviceDriver.OnProgramChanged += OnProgramChanged;
			DeviceDriver.OnDeviceDisconnected += OnDeviceDisconnected;
		}

		private void OnDeviceDisconnected()
		{
			// Gives a connect loop that is still running up to five seconds before another one is
			// started.
			if (connectingThread != null && connectingThread.ThreadState == ThreadState.Running)
				connectingThread.Join(5000);

			Sys.DebugLog.DoDbgLog("ManCamSystem", "BlackMagicDriver", "Connection with BlackMagic lost", Sys.EVT_LOG_TYPE.DL_WARN);

			// The new loop exits at once if Deactivate already set stopConnecting, since nothing
			// here clears that flag.
			connectingThread = new Thread(ConnectWithDevice);
			connectingThread.Start();
		}

		public string Address { get { return address; } set { address = value; } }

		public EvtAddress CameraControlModuleAddr { get { return cameraControlModuleAddr; } set { cameraControlModuleAddr = value; } }

		#region Device descriptions
		List<PhysDevice> Devices;
		#endregion
		
		#region Activate / Deactivate
		public void Activate()
		{
			// CameraControlModuleAddr must be set before this call, as its Module and Host are
			// read below.
			EventSubscription = EventManager.Connect(this, "BMDriverThread+" );

			EventSubscription.Subscribe(GetDeviceEventName, null, CameraControlModuleAddr.Module, CameraControlModuleAddr.Host);
			EventSubscription.Subscribe(SetActiveCameraEventName, null, CameraControlModuleAddr.Module, CameraControlModuleAddr.Host);
			EventSubscription.Subscribe(GetActiveCameraEventName, null, CameraControlModuleAddr.Module, CameraControlModuleAddr.Host);

			// Cleared before the thread starts, so a manager activated again after Deactivate
			// resumes retrying.
			stopConnecting = false;
			connectingThread = new Thread(ConnectWithDevice);
			connectingThread.Start();
		}
		public void Deactivate()
		{
			// Waits at most five seconds; a connect loop still retrying past that ends after its
			// current attempt.
			stopConnecting = true;
			if (connectingThread != null && connectingThread.IsAlive)
				connectingThread.Join(5000);
			connectingThread = null;

			EventSubscription.UnSubscribe();
			EventSubscription.Disconnect();
			EventSubscription = null;
		}

		private Thread connectingThread;
		private volatile bool stopConnecting;

		[MTAThread]
		private void ConnectWithDevice()
		{
			// Retries every five seconds until the device accepts the connection or the manager is
			// deactivated.
			while (!stopConnecting && DeviceDriver.Connect(Address) == false)
			{
				Thread.Sleep(5000);
			}
			if (stopConnecting)
				return;

			// Devices stays null until this point, so list requests answered earlier carry no
			// device nodes.
			Devices = DeviceDriver.GetDevicesList();
		}
		#endregion
		
		#region IEventEndPoint
		public string EventEndPointName { get { return "BMDriverManagerPlugin"; } }

		public bool OnAcceptEvent(IEvent evt)
		{
			return true;
		}

		public IEvent OnEvent(IEvent evt)
		{
			// Ignores events from this endpoint, such as its own status messages.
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
					IValueContainer parseData = evt.CreateNode("device", "");
					parseData.SetValue("id", device.Id);
					parseData.SetValue("name", device.Name);
                }
            }
            EventManager.FireEvent(evt);
        }
		private void SendActiveDeviceEvent()
		{
			string deviceId = DeviceDriver.GetActiveDeviceId();
			// Reuses the program-change path, so a requested status and a driver-reported change
			// produce identical events.
			OnProgramChanged(deviceId);
		}
		
		private void SetActiveDevice(IEvent evt)
		{
			string deviceId = Convert.ToString( evt.GetValue("active_camera") );
			// No reply is fired here; the status event follows when the driver raises
			// OnProgramChanged.
			DeviceDriver.SwitchDevice(deviceId, SwitchType.Program);
		}
		private void OnProgramChanged(string active_camera_id)
		{
			IEvent evt = EventManager.CreateFentetorEvent();
			evt.Sender = EventEndPointName;
			evt.Type = StatusEventName;
			evt.Receiver = CameraControlModuleAddr.Address;

			evt.SetValue("active_camera", active_camera_id);
			EventManager.FireEvent(evt);
		}
		#endregion
	}
}
