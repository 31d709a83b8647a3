/*
 * Runs a BMDriverManager on its own thread for the plugin host. ProcessConfig collects the device
 * IP and the camera control module address, and ConfigFinished starts the thread. That thread
 * creates, configures and activates the manager, polls StopThread every two seconds until Shutdown
 * sets it, then deactivates the manager. An exception on the thread, including one from
 * activation, is logged and ends the thread.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Solrovan.ManCamSystem.Objects.Driver;
using NetHelpers;
using NetHelpers.Localized;

namespace Solrovan.ManCamSystem.Driver
{
	[Browsable(false)]
	public class BMDriverPlugin : Solrovan.Plugins.IBasePlugin,
								  Solrovan.Plugins.IConfigMember,
								  Solrovan.Plugins.IConfigPart
	{
		//	Service
		#region
		private Solrovan.Plugins.IPluginSite PluginSite;

		#endregion

		//	Data
		#region
		private Solrovan.Events.EvtAddress CameraControlModuleAddr;
		#endregion

		//	Driver Thread
		#region
		private Thread DriverThread;
		private bool StopThread;
		#endregion

		//	Events to server
		#region
		private string DeviceIpAddress;
		#endregion

		//	IBasePlugin
		#region
		public BMDriverPlugin()
		{
		}
		public void SetSite( Solrovan.Plugins.IPluginSite environment )
		{
			PluginSite = environment;
			// Reset here so the thread started by ConfigFinished keeps running until Shutdown.
			StopThread = false;
		}
		public void Shutdown()
		{
			StopThread = true;

			if (DriverThread != null)
				DriverThread.Join(4000);

			DriverThread = null;

			PluginSite = null;
		}
		#endregion

		//	IConfigPart
		#region
		public bool ProcessConfig(string[] strings)
		{
			// Keys match case-insensitively and unknown keys are ignored; every line reports
			// success.
			switch(strings[0].ToLower())
			{
				case "ip":
					DeviceIpAddress = strings[1];
					break;

				case "cameracontrolmoduleaddr":
					CameraControlModuleAddr = new Events.EvtAddress(strings[1]);
					break;
					
				default:
					break;
			}

			return true;
		}

		public void ConfigFinished()
		{
			DriverThread = new Thread(DriverThreadMain);
			DriverThread.Name = "DriverThreadMain";
			DriverThread.Start();
		}
		#endregion
		
		//	Thread
		#region
		[MTAThread]
		private void DriverThreadMain()
		{
			try
			{
				BMDriverManager driver = new BMDriverManager();
				driver.Address = DeviceIpAddress;
				driver.CameraControlModuleAddr = CameraControlModuleAddr;

				driver.Activate();

				while(StopThread == false)
				{
                    Thread.Sleep(2000);
				}

				driver.Deactivate();
			}
			catch(Exception ex)
			{
				Sys.DebugLog.DoDbgLog("BlackMagicATEM Driver", 
									  "Start driver error", 
									  String.Format("Error: {0}", ex.Message), 
									  Sys.EVT_LOG_TYPE.DL_ERROR);
			}
		}
		#endregion
	}
}
