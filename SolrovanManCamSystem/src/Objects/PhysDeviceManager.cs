/*
 * Persists the device list to and from a key-value container using backslash-separated paths. The
 * count is stored under PhysDeviceList\DevicesCount, and for each index i the Id and Name are
 * stored under PhysDeviceList\PhysDevice_i. Load reads the entries back by the same indices and
 * appends them to the current list.
 */
using System;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects
{
    public class PhysDeviceManager
    {
        private string rootNodeName = "PhysDeviceList";
        private string physDeviceNodeName = "PhysDevice";
        private List<ICustomItem> physDevices = new List<ICustomItem>();

        public PhysDeviceManager() 
        {
        }

        public List<ICustomItem> PhysDevices
        {
            get { return physDevices; }
            set { physDevices = value; }
        }

        public void Load(IValueContainer container)
        {
            if(container == null)
                return;

            // A null count value converts to 0, so nothing is loaded. A count of 2 reads
            // PhysDevice_0 and PhysDevice_1.
            int count = Convert.ToInt32(container.GetValue(@rootNodeName + @"\DevicesCount"));
            for (int i = 0; i < count; i++)
            {
                string devStr = string.Format("{0}_{1}", physDeviceNodeName, i);
                var physDev = new PhysDevice();
                physDev.Id = Convert.ToString(container.GetValue(string.Format(@"{0}\{1}\Id", rootNodeName, devStr)));
                physDev.Name = Convert.ToString(container.GetValue(string.Format(@"{0}\{1}\Name", rootNodeName, devStr)));
                this.PhysDevices.Add(physDev);
            }
        }

        public void Save(IValueContainer container)
        {
            if (container == null)
                return;

            container.SetValue(@rootNodeName + @"\DevicesCount", this.physDevices.Count);
            for (int i = 0; i < physDevices.Count; i++)
	        {
                // Every item must be a PhysDevice. Any other ICustomItem throws
                // InvalidCastException here.
                var physDev = (PhysDevice)physDevices[i];
                string devStr = string.Format("{0}_{1}", physDeviceNodeName, i);
                container.SetValue(string.Format(@"{0}\{1}\Id", rootNodeName, devStr), physDev.Id);
                container.SetValue(string.Format(@"{0}\{1}\Name", rootNodeName, devStr), physDev.Name);
	        }
        }
    }
}
