/*
 * Gathers camera device settings from configuration lines, then in ConfigFinished wraps them in a
 * CameraControlDriver and publishes that driver as a net.tcp service on a background thread.
 * SetSite and every ProcessConfig call must come before ConfigFinished, since the site and the
 * gathered list are handed to the driver there. The service thread checks ServiceHostRunning once
 * a second. Shutdown clears that flag, waits up to two seconds for the thread, then disposes the
 * driver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Description;

using Solrovan.Sys;
using Solrovan.AirSchedule;
using Solrovan.Plugins;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.Driver
{
    [Browsable(false)]
    public class VaddioDriverPlugin : IBasePlugin, IConfigMember, IConfigPart
    { 
        /// <summary>
        /// Used to build the service URI; set by the "address" and "port" lines, and the port stays
        /// 0 if no valid "port" line is seen.
        /// </summary>
        string serviceAddress = string.Empty;
        int servicePort = 0;

        /// <summary>
        /// Filled by "schedule_name" and "listen_ports" lines; repeated lines append again, with no
        /// check for duplicates.
        /// </summary>
        private List<VideoDevice> _deviceSettings;
        private IDeviceDriver deviceDriver;

        private Thread ServiceHostThread;
        private bool ServiceHostRunning;

        private IPluginSite PluginSite;

        #region IBasePlugin impl
        public VaddioDriverPlugin()
        {
            _deviceSettings = new List<VideoDevice>();
        }

        public void SetSite(IPluginSite environment)
        {
            PluginSite = environment;
        }

        public void Shutdown()
        {
            // Cleared first so the host loop can close the host before the driver it serves is
            // disposed.
            ServiceHostRunning = false;

            // The wait gives up after 2000 ms, and the driver is disposed even if the thread has
            // not ended.
            if (ServiceHostThread != null)
                ServiceHostThread.Join(2000);

            if (deviceDriver != null)
                deviceDriver.Dispose();

            PluginSite = null;
        }
        #endregion

        #region IConfigMember impl
        /// <summary>
        /// The first element is a key matched without regard to case, and each known key reads its
        /// value from the second element; unknown keys are ignored and the result is always true.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            switch (strings[0].ToLower())
            {
                case "schedule_name":
                    string scheduleName = strings[1].ToLower();

                    Schedule schedule = null;
                    // The folder name is compared without regard to case, and the first match
                    // wins.
                    IScheduleFolder[] schedules = ScheduleManager.GetScheduleFolders(true);
                    foreach (IScheduleFolder scheduleInfo in schedules)
                    {
                        if (scheduleInfo.Name.ToLower() == scheduleName)
                        {
                            schedule = new Schedule(scheduleInfo);
                            break;
                        }
                    }

                    if (schedule != null)
                    {
                        // Keeps camera control units, and cameras not attached through one; for
                        // example a Camera whose ConnectionType is Through_CC is dropped.
                        _deviceSettings.AddRange(schedule.VideoDevices.FindAll(device =>
                        {
                            if (device.DeviceType == VideoDeviceType.CameraControl)
                                return true;
                            if (device.DeviceType == VideoDeviceType.Camera)
                                return device.ConnectionType != CameraConnectionType.Through_CC;
                            else
                                return false;
                        }));
                    }
                    break;

                case "listen_ports":
                    // The value is expected as "a:b", which gives a device with Id and Name "a"
                    // and Port "b"; a value without exactly one colon is skipped.
                    string wordsToParse = strings[1];
                    string[] ports = wordsToParse.Split(':');
                    if (ports.Length != 2)
                        break;

                    VideoDevice videoDevice = new VideoDevice();
                    videoDevice.Id = ports[0];
                    videoDevice.Name = ports[0];
                    videoDevice.Port = ports[1];
                    videoDevice.ProtocolType = CameraProtocolType.Vaddio;
                    videoDevice.ConnectionType = CameraConnectionType.Com;

                    _deviceSettings.Add(videoDevice);
                    break;

                case "address":
                    serviceAddress = strings[1];
                    break;

                case "port":
                    try
                    {
                        // If parsing fails, the error is logged and the earlier port value is
                        // kept.
                        servicePort = Convert.ToInt32(strings[1]);
                    }
                    catch (Exception ex)
                    {
                        DebugLog.DoDbgLog(GetType().Name, "ProcessConfig", "Can`t read vaue of Device Driver Port. " + ex.Message, EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
            }

            return true;
        }

        
        public void ConfigFinished()
        {
            // With no devices, neither the driver nor the service is created.
            if (_deviceSettings.Count == 0)
            {
                DebugLog.DoDbgLog("CameraDriverPlugin", "ConfigFinished", "Can`t find camera devices", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            deviceDriver = new CameraControlDriver(PluginSite, _deviceSettings);

            ServiceHostRunning = true;

            // ParameterizedThreadStart takes one object, so address, port and driver go in one
            // list whose order ServiceHost reads by index.
            List<object> args = new List<object>();

            args.Add(serviceAddress);
            args.Add(servicePort);
            args.Add(deviceDriver);

            ServiceHostThread = new Thread(ServiceHost);
            ServiceHostThread.Name = "VaddioViscasServiceHost";
            ServiceHostThread.Start(args);
        }
        #endregion

        void ServiceHost(object arg)
        {
            // A missing list or driver ends the thread quietly, without logging.
            List<object> args = arg as List<object>;

            if (args == null)
                return;

            if (args.Count == 0)
                return;

            string inetIp = args[0] as string;
            int port = (int)args[1];

            IDeviceDriver service = args[2] as IDeviceDriver;

            if (service == null)
                return;

            try
            {
                ServiceHost driverHost = new ServiceHost(service, new Uri(string.Format(@"net.tcp://{0}:{1}/DeviceDriverService", inetIp, port)));

                // Transport security is off, and the endpoint sits at the base address.
                NetTcpBinding tcpBinding = new NetTcpBinding(SecurityMode.None);
                driverHost.AddServiceEndpoint(typeof(IDeviceDriver), tcpBinding, "");

                //Metadata
                driverHost.Description.Behaviors.Add(new ServiceMetadataBehavior());
                // Mono's net.tcp opens a listener per endpoint and cannot share the service's port with
                // the metadata endpoint (which only client generators use); under Mono it is left out.
                if (Type.GetType("Mono.Runtime") == null)
                    driverHost.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexTcpBinding(), "mex");

                driverHost.Open();

                // Keeps the host open until Shutdown clears the flag.
                while (ServiceHostRunning)
                {
                    Thread.Sleep(1000);
                }

                driverHost.Close();
            }
            catch (Exception ex)
            {
                // Any failure while opening or running the host is logged, and the thread ends
                // while the plugin stays loaded without a service.
                DebugLog.DoDbgLog(GetType().Name, "ServiceHost", "Can`t run Device Driver service. " + ex.Message, EVT_LOG_TYPE.DL_ERROR);
            }
        }
    }
}
