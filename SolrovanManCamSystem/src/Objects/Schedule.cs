/*
 * Holds a schedule's database id, its name and the video devices listed in its folder. The folder
 * constructor parses devices from the "video_channel" node of the folder's advanced settings; the
 * id-and-name constructor leaves the device list empty. SchedulesDlg binds to Id and Name by their
 * property names, so renaming either property breaks that binding.
 */
using Solrovan;
using Solrovan.AirSchedule;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects
{
    public class Schedule
    {
        private uint id;
        private string name;
        private List<VideoDevice> videoDevices = new List<VideoDevice>();

        public Schedule(IScheduleFolder folder) 
        {
            // Id and name are set before the devices are parsed because each device copies them.
            id = folder.DbId;
            name = folder.Name;
            UpdateVideoDevices(folder.AdvancedNode);
        }

        public Schedule(uint id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public uint Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<VideoDevice> VideoDevices
        {
            get { return videoDevices; }
        }

        /// <summary>
        /// Reads only child nodes named "video_device" and matches each value by name; unknown
        /// names are ignored. A device is added only if none of its other values throws. For
        /// example, type "abc" makes Convert.ToInt32 throw, so the error is logged and that device
        /// is skipped. A protocol_type of "abc" instead falls back to None and the device is kept.
        /// </summary>
        private void UpdateVideoDevices(IValueContainer advancedParams)
        {
            // Missing advanced settings or a missing "video_channel" node leaves the list empty.
            if (advancedParams == null) return;

            IValueContainer Container = advancedParams.FindNode("video_channel");

            if (Container == null) return;

            foreach (IValueContainer node in Container)
            {
                if (node.ContainerName != "video_device")
                    continue;

                VideoDevice dev = new VideoDevice();
                // The schedule id is stored on each device as text.
                dev.ScheduleId = this.id.ToString();
                dev.ScheduleName = this.name;

                try
                {
                    foreach (IValue val in node.Values)
                    {
                        if (val.Name == "name")
                            dev.Name = Convert.ToString(val.Value);

                        if (val.Name == "id")
                            dev.Id = Convert.ToString(val.Value);

                        if (val.Name == "type")
                            dev.DeviceType = (VideoDeviceType)(Convert.ToInt32(val.Value));

                        if (val.Name == "protocol_type")
                        {
                            try
                            {
                                dev.ProtocolType = (CameraProtocolType)Convert.ToInt32(val.Value);
                            }
                            catch
                            {
                                dev.ProtocolType = CameraProtocolType.None;
                            }
                        }

                        if (val.Name == "connection_type")
                        {
                            try
                            {
                                dev.ConnectionType = (CameraConnectionType)Convert.ToInt32(val.Value);
                            }
                            catch
                            {
                                dev.ConnectionType = CameraConnectionType.None;
                            }
                        }

                        if (val.Name == "ip_address")
                            dev.IpAddress = Convert.ToString(val.Value);

                        if (val.Name == "port")
                            dev.Port = Convert.ToString(val.Value);

                        if (val.Name == "login")
                            dev.Login = Convert.ToString(val.Value);

                        if (val.Name == "password")
                            dev.Password = Convert.ToString(val.Value);
                    }
                    this.videoDevices.Add(dev);

                }
                catch (Exception ex)
                {
                    DebugLog.DoDbgLog("CameraManagerPlugin", "MSG", string.Format("{0}\n{1}", ex.Message, ex.StackTrace), EVT_LOG_TYPE.DL_ERROR);
                }
            }
        }
    }
}
