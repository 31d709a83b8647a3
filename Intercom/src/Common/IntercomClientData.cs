using System.Net;
using UDPHelper;

namespace Intercom.Common
{
    /// <summary>
    ///     Represents Client's data
    /// </summary>
    public class IntercomClientData
    {
        /// <summary>
        ///     ID of a client
        /// </summary>
        public string ClientId { get; set; }

        #region mixer part

        /// <summary>
        ///     Mixer IP address
        /// </summary>
        public string MixerAddress { get; set; }

        /// <summary>
        ///     Mixer port
        /// </summary>
        public int MixerPort { get; set; }

        /// <summary>
        ///     Mixer reserved host IP address
        /// </summary>
        public string MixerAddressReserve { get; set; }

        /// <summary>
        ///     Mixer reserved host port
        /// </summary>
        public int MixerPortReserve { get; set; }

        #endregion

        #region client's part

        /// <summary>
        ///     Client's IP address
        /// </summary>
        public string ClientAddress { get; set; }

        /// <summary>
        ///     Client's port
        /// </summary>
        public int ClientPort { get; set; }

        /// <summary>
        ///     Client's endpoint
        /// </summary>
        public IPEndPoint ClientEndPoint
        {
            // The endpoint is built on every read. RenderChain.SetMediaRender treats a null
            // result, where the address and port form no endpoint, as an error.
            get { return IPEndPointExt.Create(ClientAddress, ClientPort); }
        }

        #endregion

        /// <summary>
        ///     Indicates whether a reserve mixer endpoint is set
        /// </summary>
        public bool IsReserved
        {
            // The port must be positive here. AudioConnect excludes only -1 when it sets the
            // reserve.
            get { return !string.IsNullOrEmpty(MixerAddressReserve) && MixerPortReserve > 0; }
        }
    }
}
