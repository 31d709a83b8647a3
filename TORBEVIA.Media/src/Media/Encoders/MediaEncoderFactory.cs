using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TORBEVIA.Core;
using TORBEVIA.Media.Info;

namespace TORBEVIA.Media.Encoders
{
    /// <summary>
    /// The factory for media Encoders
    /// </summary>
    [Export(typeof(IMediaEncoderFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class MediaEncoderFactory : IMediaEncoderFactory
    {
        private IMediaSystem _mediaSystem;
        private IDebugLogStream _debugLogStream;
        private IMediaEncoderInfo[] _encoders = null;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="debugLog"></param>
        [ImportingConstructor]
        public MediaEncoderFactory(IDebugLog debugLog)
        {
            if (debugLog == null)
            {
                throw new ArgumentNullException();
            }

            _mediaSystem = null;
            _debugLogStream = debugLog.GetStream(this.GetType().Name);
        }

        #region IMediaEncoderFactory implementation

        /// <summary>
        /// Sets the IMediaSystem instance
        /// </summary>
        /// <param name="meSys"></param>
        public void SetMediaSystem(IMediaSystem meSys)
        {
            _mediaSystem = meSys;
        }
        
        /// <summary>
        /// Create instance according to info's parameters and creating params
        /// </summary>
        /// <param name="info"></param>
        /// <param name="prms"></param>
        /// <returns></returns>
        public IMediaEncoder CreateItem(IMediaEncoderInfo info, ICreatingParams prms)
        {
            // A new encoder is created on every call whatever info and prms hold; SetMediaSystem
            // must be called first, since the base constructor throws on a null media system.
            return new FloatToInt16Encoder(_mediaSystem, _debugLogStream.Parent);
        }
        
        /// <summary>
        /// Returns all info for create instances
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IMediaEncoderInfo> GetItemsInfo()
        {
            // The encoder list is built lazily and reused, with no locking.
            if (_encoders == null)
            {
                // The encoder is advertised by its 16-bit fixed output encoding.
                IMediaFormatInfo mediaFormat = new MediaFormatInfo(EMediaFormatType.Audio, "pcm.fixed.le");
                _encoders = new IMediaEncoderInfo[] {
                    new MediaEncoderInfo(typeof(FloatToInt16Encoder).Name, mediaFormat)
                };
            }
            return _encoders;
        }

        #endregion

        #region IFactoryBase implementation

        System.Collections.IEnumerable IFactoryBase.GetItemsInfo()
        {
            return GetItemsInfo();
        }

        #endregion
    }
}
