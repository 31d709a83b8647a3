/*
 * Wraps a device preset so it can act as a custom item even when only an id is known. Id reads and
 * writes go to the wrapped preset when one is set, and otherwise to a local field. Without a
 * preset, Name reads as an empty string and writes to it are dropped.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
    public class DevicePresetProxy : ICustomItem
    {
        private IDevicePreset devicePreset;
        private string id = string.Empty;

        public DevicePresetProxy(string id)
        {
            this.id = id;
        }

        public DevicePresetProxy(IDevicePreset devPreset)
        {
            this.devicePreset = devPreset;
        }

        public string Id
        {
            get
            {
                if(this.devicePreset == null)
                {
                    return id;
                }

                return this.devicePreset.Id; 
            }

            set
            {
                if(this.devicePreset == null)
                {
                    id = value;
                    return;
                }

                this.devicePreset.Id = value;
            }
        }

        public string Name
        {
            get
            {
                if(this.devicePreset == null)
                {
                    return "";
                }

                return this.devicePreset.Name;
            }

            set
            {
                if (this.devicePreset == null)
                {
                    return;
                }

                this.devicePreset.Name = value;
            }
        }

        /// <summary>
        /// Assigning a preset makes Id read the preset's own id; the locally stored id is kept but
        /// stays hidden until the preset is set back to null.
        /// </summary>
        public IDevicePreset DevicePreset
        {
            get
            {
                return this.devicePreset;
            }

            set
            {
                this.devicePreset = value;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
