/*
 * Publishes through MEF one shared factory for wave-in capture devices. GetItemsInfo asks NAudio
 * once for every input device and caches an info per device index. CreateItem turns such an info
 * into an NAudioMediaCapture bound to the media system set earlier through SetMediaSystem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NAudio.Wave;

namespace TORBEVIA.Media.NAudioImpl
{
    [Export(typeof(IMediaCaptureFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class NAudioMediaCaptureFactory : IMediaCaptureFactory
    {
        [ImportingConstructor]
        public NAudioMediaCaptureFactory(Core.IDebugLog debugLog)
        {
            if (debugLog == null)
                throw new ArgumentNullException();

            _mediaSystem = null;
            _debugLogStream = debugLog.GetStream(this.GetType().Name);
        }

        public void SetMediaSystem(IMediaSystem media_system)
        {
            _mediaSystem = media_system;
        }

        public IMediaCapture CreateItem(IMediaCaptureInfo info, ICreatingParams prms)
        {
            // An info of any other type becomes null, and the capture then falls back to device 0.
            // prms is not forwarded, so the capture's Name stays empty.
            NAudioMediaCaptureInfo nInfo = info as NAudioMediaCaptureInfo;
            return new NAudioMediaCapture(nInfo, _debugLogStream.Parent, _mediaSystem);
        }

        public IEnumerable<IMediaCaptureInfo> GetItemsInfo()
        {
            // The list is filled only on the first call, so devices added later are not listed.
            if (_captures == null)
            {
                int nUpperBound = WaveInEvent.DeviceCount;

                _captures = new List<IMediaCaptureInfo>(nUpperBound);
                for (int nDevice = 0; nDevice < nUpperBound; nDevice++)
                {
                    var capab = WaveInEvent.GetCapabilities(nDevice);
                    IMediaCaptureInfo info = new NAudioMediaCaptureInfo(nDevice, capab);
                    _captures.Add(info);
                }
            }

            return _captures;
        }

        System.Collections.IEnumerable IFactoryBase.GetItemsInfo()
        {
            return this.GetItemsInfo();
        }
        
        #region private members
        private IMediaSystem _mediaSystem;

        private Core.IDebugLogStream _debugLogStream;
        private List<IMediaCaptureInfo> _captures;
        #endregion
    }
}
