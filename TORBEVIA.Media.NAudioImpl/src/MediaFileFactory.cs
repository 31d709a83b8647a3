/*
 * Publishes through MEF one shared factory that lists a single reader kind, NAudioMediaFileReader
 * for .WAV, .MP3 and .AIFF, and creates such readers on request. SetMediaSystem has to run before
 * CreateItem, because the reader's constructor throws ArgumentNullException when given a null
 * media system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TORBEVIA.Core;

namespace TORBEVIA.Media.NAudioImpl
{
    [Export(typeof(IMediaFileFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MediaFileFactory : IMediaFileFactory
    {
        [ImportingConstructor]
        public MediaFileFactory(IDebugLog debugLog)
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

        public IMediaReader CreateItem(IMediaFileReaderInfo info, ICreatingParams prms = null)
        {
            // A null info falls back to the first and only listed entry; after that, info is used
            // only in the log line, so every call yields the same reader type.
            if (info == null)
                info = GetItemsInfo().First();

            _debugLogStream.Write(LogLevelEnum.Info, string.Format("IMediaReader: {0}", info), "CreateItem");
            return new NAudioMediaFileReader(_mediaSystem, _debugLogStream.Parent, prms);
        }

        public IEnumerable<IMediaFileReaderInfo> GetItemsInfo()
        {
            if (_readers == null)
            {
                // Built on the first call and cached, so repeated calls return the same array.
                _readers = new[]
                {
                    new MediaFileReaderInfo(typeof(NAudioMediaFileReader).Name, string.Empty, new[] 
                    {
                        ".WAV",
                        ".MP3",
                        ".AIFF",
                    })
                };
            }
            return _readers;
        }

        IEnumerable IFactoryBase.GetItemsInfo()
        {
            return GetItemsInfo();
        }
        
        #region private members
        private IMediaSystem _mediaSystem;
        private IDebugLogStream _debugLogStream;
        
        private IMediaFileReaderInfo[] _readers;
        #endregion
    }
}
