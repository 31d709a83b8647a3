/*
 * Pairs one IntercomDeviceInfo with the Box that emulates it and rebuilds the box whenever the
 * info's DeviceType changes. The box class is chosen from the type. The old box is stopped and
 * disposed before its replacement is built, all under a lock, so concurrent type changes do not
 * interleave.
 */
using Infrastructure.Prism;
using TORBEVIA.Media;
using System.ComponentModel;
using TORBEVIA.Core;

namespace Intercom.ClientEmulator.Model
{
    public class Device : NotificationObjectEx
    {
        private readonly IDebugLog DbgLog;
        private readonly IMediaSystem MediaSystem;
        private Box _box;

        public IntercomDeviceInfo Info { get; private set; }

        public Box Box
        {
            get { return _box; }
            set
            {
                SetProperty(ref _box, value);
            }
        }

        private object _sync = new object();

        public Device(IntercomDeviceInfo info, IDebugLog dbgLog, IMediaSystem mediaSystem)
        {
            DbgLog = dbgLog;
            MediaSystem = mediaSystem;
            Info = info;
            Info.PropertyChanged += InfoOnPropertyChanged;
            
            // The box is created right away. Only the three device types listed in CreateBox
            // produce one.
            CreateBox();
        }

        private void InfoOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            using (new DbgLock(_sync))
            {
                // By the time this fires, the DeviceType setter has already run UpdateProperties,
                // so the new box is built with the updated DeviceId and ports.
                if (e.PropertyName == "DeviceType")
                {
                    Box.StopDevice();
                    Box.Dispose();
                    CreateBox();
                }
            }
        }

        private void CreateBox()
        {
            switch (Info.DeviceType)
            {
                case Common.Data.IntercomDeviceType.TR801:
                    Box = new Box801(Info, DbgLog, MediaSystem);
                    break;
                case Common.Data.IntercomDeviceType.TR812:
                    Box = new Box812(Info, DbgLog, MediaSystem);
                    break;
                case Common.Data.IntercomDeviceType.TR808:
                    Box = new Box808(Info, DbgLog, MediaSystem);
                    break;
            }
        }
    }
}
