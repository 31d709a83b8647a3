/*
 * Adds a switch counter and a last-execution time to the preset proxy. Building from a preset or
 * assigning SwitchCount stamps the local time, while building from a bare id leaves
 * LastExecuteTime at DateTime's default value.
 */
using Solrovan.ManCamSystem.Objects.Driver;
using System;

namespace Solrovan.ManCamSystem.Objects
{
    public class DevicePresetProxyDynamic : DevicePresetProxy
    {
        private long presetSwitchCount;

        public DevicePresetProxyDynamic(IDevicePreset devPreset) : base(devPreset)
        {
            this.LastExecuteTime = DateTime.Now;
        }

        public DevicePresetProxyDynamic(string id) : base(id)
        {
        }

        public long SwitchCount
        {
            get
            {
                return presetSwitchCount;
            }

            set
            {
                presetSwitchCount = value;
                // Any assignment refreshes the stamp, even one that writes the same count again.
                this.LastExecuteTime = DateTime.Now;
            }

        }

        public DateTime LastExecuteTime
        {
            get;
            private set;
        }

    }
}
