using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TORBEVIA.Core;
using TORBEVIA.Media.Info;

namespace TORBEVIA.Media.Decoders
{
    /// <summary>
    /// The factory for media decoders
    /// </summary>
    [Export(typeof(IMediaDecoderFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class MediaDecoderFactory : IMediaDecoderFactory
    {
        private IMediaSystem _mediaSystem;
        private IDebugLogStream _debugLogStream;
        private IMediaDecoderInfo[] _Decoders = null;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="debugLog"></param>
        [ImportingConstructor]
        public MediaDecoderFactory(IDebugLog debugLog)
        {
            if (debugLog == null)
            {
                throw new ArgumentNullException();
            }

            _mediaSystem = null;
            _debugLogStream = debugLog.GetStream(this.GetType().Name);
        }

        #region IMediaDecoderFactory implementation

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
        public IMediaDecoder CreateItem(IMediaDecoderInfo info, ICreatingParams prms)
        {
            // CreateItem ignores info and prms; every call builds a new PcmDecoder from the media
            // system set through SetMediaSystem, which is still null until that call.
            return new PcmDecoder(_mediaSystem, _debugLogStream.Parent);
        }
        
        /// <summary>
        /// Returns all info for create instances
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IMediaDecoderInfo> GetItemsInfo()
        {
            // The decoder list is built on first call and reused after that; the check has no
            // lock, so two threads can each build it.
            if (_Decoders == null)
            {
                // Only one decoder is advertised, described by the fixed little-endian PCM
                // encoding.
                IMediaFormatInfo mediaFormat = new MediaFormatInfo(EMediaFormatType.Audio, "pcm.fixed.le");
                _Decoders = new IMediaDecoderInfo[] {
                    new MediaDecoderInfo(typeof(PcmDecoder).Name, mediaFormat)
                };
            }
            return _Decoders;
        }

        #endregion

        #region IFactoryBase implementation

        /// <summary>
        /// The non-generic interface method forwards to the typed one so both return the same
        /// cached array.
        /// </summary>
        System.Collections.IEnumerable IFactoryBase.GetItemsInfo()
        {
            return GetItemsInfo();
        }

        #endregion
    }
}
