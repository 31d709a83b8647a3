using System;
using TORBEVIA.Core;
using NAudio.Wave;

namespace TORBEVIA.Media.NAudioImpl
{
    /// <summary>
    /// Wave out device descriptor
    /// </summary>
    
    internal class NAudioMediaRenderInfo : IMediaRenderInfo
    {
        /// <summary>
        /// Wave out device capabilities
        /// </summary>
        public readonly WaveOutCapabilities WaveOutCapabilities;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceNumber">Device number</param>
        /// <param name="capabilites">Wave device capabilities</param>
        public NAudioMediaRenderInfo(int deviceNumber, WaveOutCapabilities capabilites)
        {
            DeviceNumber = deviceNumber;
            WaveOutCapabilities = capabilites;
            // The product GUID is used as the Id when it is set; an empty GUID falls back to the
            // product name, so two devices of the same model can end up with the same Id.
            Id = capabilites.ProductGuid != Guid.Empty ? capabilites.ProductGuid.ToString() : capabilites.ProductName;
            Name = capabilites.ProductName;
        }

        /// <summary>
        /// Wave out device number
        /// </summary>
        public int DeviceNumber { get; private set; }

        #region IInfo implementation
        /// <summary>
        /// Device identifier, fully quialified device interface name
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Device name, human readable name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Device description
        /// </summary>
        public string Description { get; private set; }
        #endregion

        public override string ToString()
        {
            // Description is never set here, so it prints as empty.
            return String.Format("DeviceNumber: {0}, Id: {1}, Name: {2}, Description: {3}", DeviceNumber, Id, Name, Description);
        }
    }
}
