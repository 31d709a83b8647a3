/*
 * Describes one wave-in device by its NAudio index. Its Id is the product GUID when that GUID is
 * not empty, and the product name otherwise.
 */
using System;
using NAudio.Wave;

namespace TORBEVIA.Media.NAudioImpl
{
    class NAudioMediaCaptureInfo : IMediaCaptureInfo
    {
        public NAudioMediaCaptureInfo(int deviceNum, WaveInCapabilities capab)
        {
            DeviceNumber = deviceNum;
            Id = (capab.ProductGuid != Guid.Empty) ? capab.ProductGuid.ToString() : capab.ProductName;
            Name = capab.ProductName;
        }

        public int DeviceNumber { get; private set; }
        public string Id { get; private set; }
        public string Name { get;private set; }
        public string Description { get; private set; }
    }
}
